using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// UIRhyEfAnimByBpm.cs
/// 由节拍节奏获取的UI的动画效果
/// UI Rhythm Effect Animation By Beats Per Minuter
/// </summary>
public class UIRhyEfAnimByBpm : MonoBehaviour {
	[SerializeField]
	Animator anim;

	void Start () {
		// 音符节拍伴随
		UIDanceBackGroundCtrl.eventOnMusicUpdate+=OnMusicUpdate;//播放音乐节拍
	}
	
	void OnDestroy(){
		// 音符节拍伴随
		UIDanceBackGroundCtrl.eventOnMusicUpdate-=OnMusicUpdate;//播放音乐节拍
	}

	/// <summary>
	/// 节拍变化事件
	/// </summary>
	void OnMusicUpdate(float timeParam,float timeDis){
		if(anim){
			// timeParam is at or below 0 only on the frame the period wraps, so the animation
			// restarts once per two beats, and only at combo factor level 4.
			if(timeParam <= 0 && ComboManager.instance.GetComboFactorLevel()==4){
				anim.Play("EdgeColor",0,0);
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
