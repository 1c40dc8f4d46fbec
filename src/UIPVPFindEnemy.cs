/*
 * Shows the find-enemy panel and starts a PVP battle from it. ToPvp runs a coroutine that, on
 * Android, waits for the music to finish loading. It then takes one stamina from each current
 * role, enters the PVP flow and hides all popups. A load failure stops that coroutine, shows a
 * toast and closes the panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ZenveRix;
using UnityEngine.SceneManagement;

/// <summary>
/// UIPVPFindEnemy.cs
/// </summary>
public class UIPVPFindEnemy : MonoBehaviour {
	public static UIPVPFindEnemy instance;
	public static bool IsOpenFind{
		get{
			return instance.parent.activeSelf;
		}
	}

	[SerializeField]
	private GameObject parent;

	Coroutine curIEnumerator;

	void Awake () {
		instance=this;
	}

	void Start () {
		// 一定要报错
		if(RhythmManager.isAndroid){
			// Only Android subscribes, because only there does the coroutine wait on loading.
			RhythmManager.instance.eventOnLoadMusicFailed+=OnLoadMusicFailed;
		}
	}

	public void ToPvp(){
		if(UIPvpPanel.isFindEnemy){
			curIEnumerator= StartCoroutine(BeginToPVP());
		}
	}

	void OnLoadMusicFailed(){
		if(curIEnumerator!=null){
			StopCoroutine(curIEnumerator);
		}

		ToastManager.Show("音乐加载异常，请再试一次");
		Debug.LogWarning("音乐加载异常，请再试一次");
		ClosePanel();
	}

	IEnumerator BeginToPVP(){
		// 安卓端要一直等音乐下载完毕
		if(RhythmManager.isAndroid){
			// This polls once per frame with no timeout; only the failure event ends the wait
			// early.
			while(!RhythmManager.isLoadAndroid){
				yield return null;
			}
		}

		// 条件满足 扣除角色体力
		List<ModelRole> roles=LocalString<PVPData,ED_PvpData>.instance.curRoles;
		for (int i = 0; i < roles.Count; i++) {
			ModelRole mr=roles[i];
			mr.AddStamina(-1);
		}
		BattleFlow.PVP();
		// 隐藏面板
		UIPopupCtrl.instance.HideAllWindow();
	}

	public void ClosePanel(){
		parent.SetActive(false);
	}

	public void Show(){
		instance.parent.SetActive(true);
	}

	void Update () {
		
	}

	public void KMDebug(){
		Debug.Log(" ---------KMDebug----------",gameObject);
	}
	public void KMEditor(){
		Debug.Log(" ---------KMEditor----------",gameObject);
	}
}
