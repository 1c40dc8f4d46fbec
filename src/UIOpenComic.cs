/*
 * Plays the opening comic through a PlayMaker FSM. Show either calls the finish callback at once,
 * when the NewName guide flow is done, or enables the FSM and clears IsNextAnim. Any key press
 * sets IsNextAnim. Finished runs the stored callback.
 */
using UnityEngine;
using UnityEngine.UI;
using HutongGames.PlayMaker;
using ZenveRix;

public class UIOpenComic : MonoBehaviour
{
	public bool IsNextAnim=false;

	/// <summary>
	/// 动画名
	/// </summary>
	public string animName = "OpenComic@Play";

	/// <summary>
	/// 游戏物件 UIAnimComic
	/// </summary>
	[SerializeField]
	private PlayMakerFSM fsm = null;

	private OnFinish onFinish = null;

	void Start () {
		
	}

	void Update () {
		if (Input.anyKeyDown) {
			SetToNext (true);
		}
	}

	public void Show(OnFinish f)
	{
		onFinish = f;
		// The callback is stored before this check, so Finished can still invoke it later.
		bool isDone = LocalInt<GuideData,ED_Guide>.instance.IsFinishFlow (ED_Guide.NewName);
		if (isDone) {
			if (f != null) {
				f ();
			}
		} else {
			fsm.enabled=true;
			IsNextAnim=false;
		}
	}

	//外部触发这个动作
	public void SetToNext(bool isNext){
		IsNextAnim = isNext;
	}
	/// <summary>
	/// 获取动画名字 animName 
	/// </summary>
	/// <returns>The animation name.</returns>
	/// <param name="index">Index 从0开始。</param>
	public string GetAnimName(int index){
		//OpenComic@Play1
		if(5>index){
			// Index 0 gives "OpenComic@Play1" and index 4 gives "OpenComic@Play5"; an index of 5
			// or more gives an empty string. A negative index also passes the check, so -1 gives
			// "OpenComic@Play0".
			return animName+(index+1);
		}
		return string.Empty;
	}

	public delegate void OnFinish();

	public void Finished(){
		Debug.Log ("finished!!!");
		if (onFinish!=null) {
			onFinish ();
		}
	}

	public void KMDebug()
	{
		Debug.Log (" ---------KMDebug----------",gameObject);
	}
	public void KMEditor()
	{
		Debug.Log (" ---------KMEditor----------",gameObject);
	}
}
