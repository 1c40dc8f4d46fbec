/*
 * Shows one mission row bound to a MissionItem: description, progress, stars, PVE or PVP art and
 * award text. Init rebinds the row and subscribes RefreshText to the item's refresh event.
 * RefreshText either fills the row or, when the mission id changes on a visible row with isShowAni
 * set, plays an animation and refills half a second later. The row's button either takes the
 * reward for a finished mission or shows an ad and then asks MissionManager for a new mission.
 * RefreshByPop fills the same visuals from given values without an item.
 */
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;

public class UIMissionItem : MonoBehaviour
{
	private MissionItem item;
	[SerializeField] private GameObject  parentMission;
	[SerializeField] private GameObject goStar1;
	[SerializeField] private GameObject goStar2;
	[SerializeField] private GameObject goStar3;


	[SerializeField] private Image imgFrame;

	[SerializeField] private Text textDesc;
	[SerializeField] private Slider  sldStage;
	[SerializeField] private Text    textStage;
	[SerializeField] private Text    textButton;
	[SerializeField] private Text    txtAward;
	[SerializeField] private Animation aniNew;
	[SerializeField] private Image imgNew;
	[SerializeField] private bool isShowAni = false;

	[SerializeField]
	private Sprite sprPve;

	[SerializeField]
	private Sprite sprPvp;

	[SerializeField]
	private Image imgTaskType;

	private int mStar;

	/// <summary>
	/// One star object is shown for values 1 to 3, and none for other values. The setter acts only
	/// on a change, so setting 0 at start leaves the objects as placed in the scene.
	/// </summary>
	private int star
	{
		get { return mStar; }
		set
		{
			if (mStar != value)
			{
				mStar = value;
				if (goStar1)
				{
					goStar1.SetActive (mStar == 1);
				}

				if (goStar2)
				{
					goStar2.SetActive (mStar == 2);
				}

				if (goStar3)
				{
					goStar3.SetActive (mStar == 3);
				}
			}
		}
	}
	[SerializeField]
	private Button btnReplace;
	[SerializeField] private GameObject goFinished;
	[SerializeField] private GameObject goNew;
	[SerializeField] private GameObject goNew2;

	/// <summary>
	/// 设定一个初始ID(没有新记录时为-1)
	/// </summary>
	private int preId = -1;
	public void Init (MissionItem mi)
	{
		// Removing the old item's handler first keeps a reused row from being refreshed by two
		// items.
		LogoutEvent ();
		item = mi;
		name         = "mission_" + item.id + "_" + mi.star;

		item.RefreshEvent (RefreshText);
		item.eventOnRefresh += RefreshText;
	}

	private void ShowAni()
	{
		if (aniNew)
		{
			aniNew.Stop ();
			aniNew.Play ("MissionAnimation");
			aniNew.Sample ();
		}
		Invoke ("InvokeRefreshInfo", 0.5f);
	}

	private void InvokeRefreshInfo ()
	{
		item.RefreshEvent (RefreshText);
	}

	private void LogoutEvent ()
	{
		if (item != null)
		{
			item.eventOnRefresh -= RefreshText;
		}
	}

	private void RefreshText (string desc, string cur, string max, float percent, bool isFinish)
	{
		// A mission id of 0 hides the mission content.
		bool show = item.id != 0;
		//需要显示动画的时候
		if (preId!=-1 &&  isShowAni && preId != item.id && gameObject.activeSelf)
		{
			ShowAni ();
			preId = item.id;
			return;
		}
		preId = item.id;
		parentMission.SetActive (show);
		if (show)
		{
			star           = item.star;
			if (textDesc)
			{
				textDesc.text = desc;
			}

			if (textStage)
			{
				textStage.text = cur + "/" + max;
			}

			if (sldStage)
			{
				sldStage.value = percent;
			}

			if (imgFrame)
			{
				bool isPve = item.modelData.IsPve;
				imgFrame.sprite = isPve? SpriteRes.instance.sprMissionPveFrame : SpriteRes.instance.sprMissionPvpFrame; 
			}
			if (imgTaskType)
			{
				bool isPve = item.modelData.IsPve;
				imgTaskType.sprite = isPve? sprPve : sprPvp; 
			}

			if (txtAward)
			{
				// The diamond award is shown halved as a double; for example, 5 shows as "2.5".
				txtAward.text = (item.GetAwardDiamond()/2d).ToString();
			}
		}
	}

	private void BtnGetNewMission ()
	{
		if (ZenveRix.LocalInt<MissionData, E_MissionData>.instance.IsGuideMission ())
		{
			ToastManager.Show ("请先完成当前新手任务");
			return;
		}

		// The new mission is requested only in AdFinished, from the ad callback, while the click
		// sound plays at once.
		Singleton<AdsDataManager>.instance.ShowMissionInter (AdFinished);

		BtnSound.PlayBtnClick ();
		
		
	}


	private void BtnGetAward ()
	{
		Singleton<MissionManager>.instance.TakeReward (item);
	}

	private void BtnEvent ()
	{
		if (item.isFinished)
		{
			BtnGetAward ();
		}
		else
		{
			//生成新任务并且展示一个任务 
			BtnGetNewMission ();
		}
	}

	private void AdFinished ()
	{
		Singleton<MissionManager>.instance.GetNewMission (item);
		Analytics.CustomEvent ("ad_mission_inter");
	}

	void Start ()
	{
		if (btnReplace)
		{
			btnReplace.onClick.AddListener (BtnEvent);
		}
	}

	private void OnDisable ()
	{
		if (imgNew)
		{
			imgNew.enabled = false;
		}
		// If the row is disabled mid-animation, the animation is stopped and the row is refilled
		// directly instead of waiting for InvokeRefreshInfo.
		if (aniNew && aniNew.isPlaying)
		{
			aniNew.Stop ();
			item.RefreshEvent (RefreshText);
		}
	}

	public void RefreshByPop (int stars, string desc, bool isNew,bool isPve)
	{
		star = stars;
		textDesc.text = desc;
		//完成状态
		if (goFinished)
		{
			// isNew shows the new markers and hides the finished one; a false value does the
			// reverse.
			goFinished.SetActive (!isNew);
		}
		//新状态
		if (goNew)
		{
			goNew.SetActive (isNew);
		}

		if (goNew2)
		{
			goNew2.SetActive (isNew);
		}
		//frame
		if (imgFrame)
		{
			imgFrame.sprite = isPve? SpriteRes.instance.sprMissionPveFrame : SpriteRes.instance.sprMissionPvpFrame; 
		}
		if (imgTaskType)
		{
			imgTaskType.sprite = isPve? sprPve : sprPvp; 
		}
	}

	private void OnDestroy ()
	{
		LogoutEvent ();
	}

	void Update ()
	{
	}

	public void KMDebug ()
	{
		Debug.Log (" ---------KMDebug----------", gameObject);
	}


	public void KMEditor ()
	{
		Debug.Log (" ---------KMEditor----------", gameObject);
	}
	/// <summary>
	/// Listed in the Inspector context menu; it marks the bound mission finished through
	/// item.GMSetFinish.
	/// </summary>
	[ContextMenu ("完成当前任务")]
	private void GMFinish ()
	{
		item.GMSetFinish ();
	}
}
