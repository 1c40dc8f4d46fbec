/*
 * Fades one image with the beat countdown on every music update, whatever the combo, and sets it
 * fully opaque when play starts.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// UIRhyEfSpriteByBpm.cs
/// 由节拍节奏获取的UI的动态效果
/// UI Rhythm Effect By Beats Per Minuter
/// </summary>
public class UIRhyEfSpriteByBpm : MonoBehaviour {
	[SerializeField]
	Image img;

	void Start () {
		// 音符节拍伴随
		UIDanceBackGroundCtrl.eventOnMusicUpdate+=OnMusicUpdate;//播放音乐节拍
		UIDanceBackGroundCtrl.eventOnPlayStart+=OnPlay;//播放
	}
	
	void OnDestroy(){
		// 音符节拍伴随
		UIDanceBackGroundCtrl.eventOnMusicUpdate-=OnMusicUpdate;//播放音乐节拍
		UIDanceBackGroundCtrl.eventOnPlayStart-=OnPlay;//播放
	}

	void Update () {
	}

	void OnPlay(){
		if(img){
			Color color=img.color;
			color.a=1;
			img.color=color;
		}
	}

	/// <summary>
	/// 节拍变化事件
	/// </summary>
	void OnMusicUpdate(float timeParam,float timeDis){
		if(img){
			Color color=img.color;
			// Negative countdowns clamp to 0, so alpha stays in 0..1; for example, 0.75 of 1.5
			// gives 0.5.
			float temp=timeParam;
			if(temp<0){
				temp=0;
			}
			color.a=temp/timeDis;
			img.color=color;
		}
	}

	public void KMDebug(){
		Debug.Log(" ---------KMDebug----------",gameObject);
		// This also fills img from this object's Image when it was left unassigned.
		if(!img){
			img=GetComponent<Image>();
		}
	}
	public void KMEditor(){
		Debug.Log(" ---------KMEditor----------",gameObject);
	}
}
