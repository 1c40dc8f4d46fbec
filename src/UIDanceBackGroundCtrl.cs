/*
 * Drives the dance background: when the battle flow enters a dance stage it picks one of three
 * scene controllers at random, avoiding the previous random pick, swaps the background sprite and
 * passes the index to PVPNpcViewCtrl.Show. While working, it turns RhythmManager's music callbacks
 * into a repeating countdown of 60/BPM*2 seconds and rebroadcasts it, with play start and finish,
 * through static delegates. Any other flow type stops the countdown. The delegates are static, so
 * every subscriber, such as the rhythm effects, shares them whichever instance raises them.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using ZenveRix;
using SonicBloom.Koreo;

/// <summary>
/// UIDanceBackGroundCtrl.cs
/// 背景舞蹈总控
/// UI Danch Back Ground Center
/// </summary>
public class UIDanceBackGroundCtrl : MonoBehaviour {
	private const int SCENECOUNT=3;//总场景数
	[SerializeField]
	private UIDanceSceneCtrl[] sceneCtrls=new UIDanceSceneCtrl[SCENECOUNT];//各场景

	[SerializeField]
	private Image imgBg;//背景栏

	/// <summary>
	/// -1 means no scene has been picked yet, so the first pick draws from all three.
	/// </summary>
	int preIndex=-1;//上一关
	UIDanceSceneCtrl curSceneCtrl;//当前场景控制器

	bool isWorking;//是否在工作
	bool isPlaying;//是否正在播放

	[SerializeField]
	bool isTest=false;
	[SerializeField]
	[Range(0,2)]
	int testIndex=0;

	public delegate void DelOnEvent();

	public static DelOnEvent eventOnPlayStart;//事件 开始播放
	public static DelOnEvent eventOnPlayFinish;//事件 完成播放

	/// <summary>
	/// cur is the remaining countdown and may already be zero or negative when it is sent, so
	/// listeners clamp it themselves.
	/// </summary>
	public delegate void DelOnTime(float cur,float timeByBeat);
	public static DelOnTime eventOnMusicUpdate;

	// 当前动画参数
	float timeParam;//当前动画时长，倒数
	float timeDis;//时间间隔，1拍
	float waitTimeParam;//等待时间参数

	void Start () {
		// 流程管理类
		BattleFlow.eventOnFlowEnter+=OnEnter;//进入流程

		// 播放事件
		RhythmManager.eventOnPlay+=OnPlay;//播放
		RhythmManager.eventOnMusicPlay+=OnMusicUpdate;//每一拍的事件
		
	}
	
	void OnDestroy(){
		BattleFlow.eventOnFlowEnter-=OnEnter;//进入流程

		RhythmManager.eventOnPlay-=OnPlay;//播放
		RhythmManager.eventOnMusicPlay-=OnMusicUpdate;//每一拍的事件	
	}

	/// <summary>
	/// 播放事件
	/// </summary>
	void OnPlay(Koreography ko){
		if(isWorking){
			if(eventOnPlayStart!=null){
				eventOnPlayStart();
			}
			isPlaying=true;
		}
	}

	/// <summary>
	/// 节拍变化事件
	/// </summary>
	/// <param name="sam">采样数</param>
	void OnMusicUpdate(int sam){
		if(isWorking){
			// 如果等待时间
			if(waitTimeParam>0){
				// The first 3 seconds after entering are skipped: there is no broadcast and the
				// countdown does not run.
				waitTimeParam-=Time.deltaTime;
			}else{
				timeParam-=Time.deltaTime;
				if(eventOnMusicUpdate!=null){
					eventOnMusicUpdate(timeParam,timeDis);
				}

				// The countdown wraps only after the broadcast, so listeners see the value that
				// crossed zero. For example, period 1, timeParam 0.02 and step 0.05 send -0.03,
				// then keep 0.97.
				if(timeParam<=0){
					timeParam+=timeDis;
				}
			}
		}
	}

	void Update () {
		// 如果正在播放
		if(isPlaying){
			// 如果自然音频组件已停止
			if(!RhythmManager.instance.audioCom.isPlaying){
				// The flag is cleared before the event is raised, so the finish event fires once
				// per play.
				isPlaying=false;
				if(eventOnPlayFinish!=null){
					eventOnPlayFinish();
				}
			}
		}
	}

	/// <summary>
	/// 进入流程
	/// </summary>
	void OnEnter(BattleFlowType tp){
		// 如果有 则隐藏
		if(curSceneCtrl){
			curSceneCtrl.gameObject.SetActive(false);
			curSceneCtrl=null;
		}

		switch(tp){
			case BattleFlowType.DancerTrain:
				imgBg.sprite=SpriteRes.GetGuideDanceBg();
				isWorking=false;
				break;
			case BattleFlowType.DancerBattle:
			case BattleFlowType.DancerHandBook:
				isWorking=true;

				// 随机创建动画
				timeDis=60f/RhythmManager.instance.curBPM*2f;
				waitTimeParam=3f;

				timeParam=timeDis;
				List<int> listIndex=new List<int>();
				for (int i = 0; i < SCENECOUNT; i++) {
					if(i!=preIndex){
						listIndex.Add(i);
					}
				}

				int randomIndex=listIndex[UnityEngine.Random.Range(0,listIndex.Count)];
				// The random pick is recorded before the test override, so test mode does not
				// change which scene is excluded next.
				preIndex=randomIndex;

				if(isTest){
					randomIndex=testIndex;
				}

				imgBg.sprite=SpriteRes.GetDanceBg(randomIndex);
				curSceneCtrl=sceneCtrls[randomIndex];
				for (int i = 0; i < sceneCtrls.Length; i++) {
					sceneCtrls[i].gameObject.SetActive(randomIndex==i);
				}

				// 显示PVP人物
				PVPNpcViewCtrl.Show(randomIndex);
				break;
			default:
				isWorking=false;
				break;
		}
	}

	public void KMDebug(){
		Debug.Log(" ---------KMDebug----------",gameObject);
	}
	public void KMEditor(){
		Debug.Log(" ---------KMEditor----------",gameObject);
	}
}
