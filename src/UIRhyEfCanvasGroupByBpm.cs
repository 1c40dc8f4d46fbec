/*
 * Pulses a canvas group with the beat countdown, but only at combo factor level 4. At any other
 * level, and each time it is enabled, the group is hidden with alpha 0.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// UIRhyEfCanvasGroupByBpm.cs
/// </summary>
public class UIRhyEfCanvasGroupByBpm : MonoBehaviour {
	[SerializeField]
	CanvasGroup grp;

	void Start () {
		// 音符节拍伴随
		UIDanceBackGroundCtrl.eventOnMusicUpdate+=OnMusicUpdate;//播放音乐节拍
	}
	
	void OnDestroy(){
		// 音符节拍伴随
		UIDanceBackGroundCtrl.eventOnMusicUpdate-=OnMusicUpdate;//播放音乐节拍
	}

	void OnEnable(){
		OnPlay();
	}

	void OnPlay(){
		if(grp){
			grp.alpha=0;
		}
	}


	/// <summary>
	/// 节拍变化事件
	/// </summary>
	void OnMusicUpdate(float timeParam,float timeDis){
		if(grp){
			if(ComboManager.instance.GetComboFactorLevel()==4){
				float temp=timeParam;
				if(temp<0){
					temp=0;
				}
				// For example, 0.5 left of a 1 second period gives alpha 0.5.
				grp.alpha=temp/timeDis;
			}else{
				grp.alpha=0;
			}
		}
	}

	public void KMDebug(){
		Debug.Log(" ---------KMDebug----------",gameObject);
	}
	public void KMEditor(){
		Debug.Log(" ---------KMEditor----------",gameObject);
	}
}
