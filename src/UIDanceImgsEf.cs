/*
 * Fades a group of images in time with the beat once the combo count exceeds enterCombo. Each
 * music update sets their alpha to the remaining share of the beat countdown, so they jump back to
 * nearly full and fade out once per period. Play start and finish put every alpha back to 1, and
 * finish also leaves the combo state.
 */
using UnityEngine;
using UnityEngine.UI;
using ZenveRix;

/// <summary>
/// UIDanceImgsEf.cs
/// UI跳舞 图组特效
/// UI Danch Images Effct
/// </summary>
public class UIDanceImgsEf : MonoBehaviour {
	[SerializeField]
	private Image[] imgs;
	bool isEnter;//是否进入状态
	public int enterCombo=29;//进入连击

	void Start () {
		// 音符节拍伴随
		UIDanceBackGroundCtrl.eventOnMusicUpdate+=OnMusicUpdate;//播放音乐节拍
		UIDanceBackGroundCtrl.eventOnPlayStart+=OnPlay;//播放
		UIDanceBackGroundCtrl.eventOnPlayFinish+=OnPlayFinish;
		// 连击变化
		ComboManager.eventOnCombo+=OnCombo;//事件 连击
	}
	
	void OnDestroy(){
		UIDanceBackGroundCtrl.eventOnMusicUpdate-=OnMusicUpdate;//播放音乐节拍
		UIDanceBackGroundCtrl.eventOnPlayStart-=OnPlay;//播放
		UIDanceBackGroundCtrl.eventOnPlayFinish-=OnPlayFinish;
		ComboManager.eventOnCombo-=OnCombo;//事件 连击
	}

	void OnCombo(int com){
		bool isEnterTemp=false;
		if(com > enterCombo){
			isEnterTemp=true;
		}else{
			isEnterTemp=false;
		}
		if(isEnterTemp!=isEnter){
			isEnter=isEnterTemp;
		}
	}

	/// <summary>
	/// 播放音乐 渐显
	/// </summary>
	void OnPlay(){
		for (int i = 0; i < imgs.Length; i++) {
			Image img=imgs[i];
			if(img){
				Color color=img.color;
				color.a=1;
				img.color=color;
			}
		}
	}

	/// <summary>
	/// 播放完成 渐显
	/// </summary>
	void OnPlayFinish(){
		isEnter=false;
		OnPlay();
	}

	/// <summary>
	/// 音符节拍伴随
	/// </summary>
	void OnMusicUpdate(float timeParam,float timeDis){
		// Outside the combo state the alphas stay where the last update put them until play start
		// or finish resets them.
		if(isEnter){
			for (int i = 0; i < imgs.Length; i++) {
				Image img=imgs[i];
				if(img){
					Color color=img.color;
					float temp=timeParam;
					if(temp<0){
						temp=0;
					}
					// For example, timeParam 0.25 of period 1 gives alpha 0.25; a negative value
					// is clamped to 0 first.
					color.a=temp / timeDis;
					img.color=color;
				}
			}
		}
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
