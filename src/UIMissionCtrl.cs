/*
 * Drives the mission window: three UIMissionItem rows, PVE and PVP star rows, and a reward box
 * that stays locked until a stored refresh time. Stored-data events and a timer feed
 * OnValueChange, which switches between the locked countdown and the star view. They also feed
 * OnStep, which lights stars and queues each newly reached star for animation. CheckHasAnin plays
 * the queue one star at a time through goFsm and animFinishTask, while isPlaying blocks the
 * buttons, and ShowCurFinish reveals the current star. When the queue is empty, the box shakes if
 * it can be taken.
 */
using ZenveRix;
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.Analytics;
using UnityEngine.UI;

public class UIMissionCtrl : MonoBehaviour
{
	[SerializeField] private UIMissionItem prefabItem;
	[SerializeField] private GameObject    parentItem;
	[SerializeField] private Image[]       imgsPve;
	[SerializeField] private GameObject[]  gosDoublePve;
	[SerializeField] private Image[]       imgsPvp;
	[SerializeField] private GameObject[]  gosDoublePvp;
	[SerializeField] private GameObject    parentTime;
	[SerializeField] private Text          txtTime;
	[SerializeField] private Animation     animShake;
	[SerializeField] private UIBoxShowOne  uiBox;
	[SerializeField] private GameObject    goCanGet;
	public static UIMissionCtrl instance;

	private bool isInit;

	private Image curImage;
	private GameObject curGo;


	[SerializeField]
	private GameObject goFsm;

	[SerializeField]
	private Transform animFinishTask;

	/// <summary>
	/// The setter acts only on a change, and it shows the object KMFindObj returns for "ButtomCol"
	/// while playing and hides it afterwards.
	/// </summary>
	private bool mIsP = false;
	private bool isPlaying
	{
		get
		{return mIsP;}
		set
		{
			if (value!=mIsP)
			{
				mIsP = value;
				GameObject bottonCoroutine = KMFindObj.GetObj("ButtomCol");
				if (bottonCoroutine)
				{
					bottonCoroutine.SetActive (value);
				}
			}
		}
	}
	private List<UIMissionItem> items = new List<UIMissionItem>();
	/// <summary>
	/// Queues of stars waiting to animate. CheckHasAnin takes index 0 of both lists together, so
	/// entries must be added to the two lists in matching order.
	/// </summary>
	private List<Image> imgsAnim = new List<Image>();
	private List<GameObject> gosAnim = new List<GameObject>();
	
	private void Awake ()
	{
		instance = this;
		// Exactly three rows are built from missions[0..2], so MissionManager must hold at least
		// three missions before Awake runs.
		for (int i = 0; i < 3; i++)
		{
			var uiItem = KMTools.AddChild<UIMissionItem> (parentItem,prefabItem, true, false);
			uiItem.Init (Singleton<MissionManager>.instance.missions[i]);
			items.Add (uiItem);
		}
		prefabItem.gameObject.SetActive (false);
		LocalString<MissionStrData, E_MissionStrData>.eventOnValue += OnValueChange;
		LocalInt<MissionData, E_MissionData>.eventOnValue += OnStep;
		TimeManager.eventOnTimming+=TimeCount; 
		// Calling TimeCount once fills the countdown text before the first timer tick; each
		// subscription above is removed in OnDestroy.
		TimeCount (0);
		Refresh ();
	}

	private void OnDestroy ()
	{
		LocalString<MissionStrData, E_MissionStrData>.eventOnValue -= OnValueChange;
		LocalInt<MissionData, E_MissionData>.eventOnValue -= OnStep;
		TimeManager.eventOnTimming -= TimeCount;
	}

    private void OnDisable()
    {
        // Hiding the window clears the mission box red point and saves it at once.
        ZenveRix.LocalInt<RedPointData, ED_RedPoint>.instance.SetData(ED_RedPoint.MissionBoxHas, 0);
        ZenveRix.LocalInt<RedPointData, ED_RedPoint>.instance.SaveData();
    }
    private void Refresh ()
	{
		// Replays the stored refresh time and both star counts through the event handlers, so the
		// view matches the saved data; OnStep does nothing while the countdown is shown.
		OnValueChange (E_MissionStrData.RefreshTime, ZenveRix.LocalString < MissionStrData, E_MissionStrData> .instance.StrRecordTime);
		OnStep (E_MissionData.PVEStarCount,
			    ZenveRix.LocalInt<MissionData, E_MissionData>.instance.GetData (E_MissionData.PVEStarCount));
		OnStep (E_MissionData.PVPStarCount,
			    ZenveRix.LocalInt<MissionData, E_MissionData>.instance.GetData (E_MissionData.PVPStarCount));
	}

	private void TimeCount (float second)
	{
		//从开启Mission时开始计时，直到当天12点
		if (parentTime.activeSelf)
		{
			//格式化存下来的时间
			DateTime saveTime = TimeManager.GetDateTime (LocalString < MissionStrData, E_MissionStrData> .instance.StrRecordTime);
			//剩余时间
			var          timeSpan     = saveTime - TimeManager.nowTime;
			// Only hours, minutes and seconds are kept, so 1 day 2 hours remaining shows as
			// 02:00:00. Once the saved time passes, the values turn negative and Refresh switches
			// to the star view.
			TimeSpan     daySpan      = new TimeSpan (timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds);
			txtTime.text = daySpan.ToString ();
			//时间到设置为锁定状态
			if (daySpan.TotalSeconds < 0)
			{
				Refresh ();
			}
		}
	}


	private void Start ()
	{
		string resName = StaticJson <StaticDropBox> .Instance ().GetResName (170004);
		string fxName = StaticJson<StaticDropBox>.Instance ().GetFxName (170004);
		uiBox.SetIconAndFx (resName, fxName);
		// isInit is set in Start, which Unity runs after the first OnEnable, so neither the first
		// enable nor the Refresh inside Awake queues star animations.
		isInit = true;
		if (animShake)
		{
			if (ZenveRix.LocalInt<MissionData,E_MissionData>.instance.CanGetBox)
			{
				animShake.Play ( "Shake@BoxUI");
			}
			else
			{
				animShake.Stop ();
			}
			
		}
	}

	//播放星星动画
	void OnEnable ()
	{
		if (isInit)
		{
			// Stars reached while the window was hidden were queued by OnStep. Their images are
			// hidden again, and the animation starts 0.3 s later through Invoke, which looks up
			// the method by the name "CheckHasAnin".
			if (imgsAnim.Count > 0)
			{
				foreach (var image in imgsAnim)
				{
					image.enabled = false;
				}

				foreach (var go in gosAnim)
				{
					go.SetActive (true);
				}
				Invoke ("CheckHasAnin", 0.3f);
				isPlaying = true;
			}

			if (goCanGet)
			{
				goCanGet.SetActive (ZenveRix.LocalInt<MissionData, E_MissionData>.instance.CanGetBox);
			}
		}
	}

	private void OnStep (E_MissionData e, int value)
	{
		if (parentTime.activeSelf)
		{
			return;
		}
		if (e == E_MissionData.PVEStarCount || e == E_MissionData.PVPStarCount)
		{
			Image[]      imgs  = imgsPvp;
			GameObject[] gos   = gosDoublePvp;
			if (e == E_MissionData.PVEStarCount)
			{
				imgs = imgsPve;
				gos  = gosDoublePve;
			}

			for (int i = 0; i < imgs.Length; i++)
			{
				// Star i is lit when value > i. For example, value 2 with three images lights the
				// first two, and only the third marker stays active.
				imgs[i].enabled = value > i;
				gos[i].SetActive (!imgs[i].enabled);
			}

			if (isInit)
			{
				// Only the last reached star, at index value - 1, is queued; a value of 0 or one
				// above the image count queues nothing.
				int preIndex = value - 1;
				if (preIndex > -1 && preIndex < imgs.Length)
				{
					if (!imgsAnim.Contains (imgs[preIndex]))
					{
						imgsAnim.Add (imgs[preIndex]);
					}

					if (!gosAnim.Contains (gos[preIndex]))
					{
						gosAnim.Add (gos[preIndex]);
					}
				}
			}
			if (goCanGet)
			{
				goCanGet.SetActive (ZenveRix.LocalInt<MissionData, E_MissionData>.instance.CanGetBox);
			}
			// A new entry starts playing at once only if the window is active and nothing is
			// playing; otherwise OnEnable or the running chain picks it up.
			if (gameObject.activeSelf && !isPlaying)
			{
				CheckHasAnin ();
			}
		}
	}

	private void OnValueChange (E_MissionStrData e, string value)
	{
		if (e == E_MissionStrData.RefreshTime)
		{
			//格式化存下来的时间
			DateTime saveTime = TimeManager.GetDateTime (value);
			//当前时间
			var now = TimeManager.nowTime;
			// A saved time still in the future means the box is locked, so every star is drawn lit
			// with no markers. Otherwise the stars are cleared for OnStep to fill.
			if (saveTime > now)
			{
				Debug.Log ("宝箱未开启 " + (saveTime - now) + " 后开启");
				parentTime.SetActive (true);
				foreach (var image in imgsPve)
				{
					image.enabled = true;
				}

				foreach (var image in imgsPvp)
				{
					image.enabled = true;
				}

				foreach (var go in gosDoublePve)
				{
					go.SetActive (false);
				}

				foreach (var go in gosDoublePvp)
				{
					go.SetActive (false);
				}
			}
			else
			{
				parentTime.SetActive (false);
				foreach (var image in imgsPve)
				{
					image.enabled = false;
				}

				foreach (var image in imgsPvp)
				{
					image.enabled = false;
				}

				foreach (var go in gosDoublePve)
				{
					go.SetActive (true);
				}

				foreach (var go in gosDoublePvp)
				{
					go.SetActive (true);
				}
			}
		}
	}

	public void BtnGetBox ()
	{
		if (isPlaying)
		{
			return;
		}
		//没有达成条件 提示玩家
		if (!ZenveRix.LocalInt<MissionData, E_MissionData>.instance.CanGetBox)
		{
			ToastManager.Show ("领取条件未达成");
			return;
		}
		if (animShake)
		{
			animShake.Stop ();

		}
		// TakeBox runs only after the CanGetBox check, and its result goes to the shared
		// UIBoxContentPanel before the panel is shown.
		var                content = Singleton<MissionManager>.instance.TakeBox ();
		UIBoxContentPanel boxContentPanel = UIBoxContentPanel.instance;
		boxContentPanel.Refresh(content,false);
		boxContentPanel.gameObject.SetActive (true);
    }

	public void BtnClosePanel ()
	{
		if (isPlaying)
		{
			return;
		}
		UITopInfoCtrl.instance.HideWindow (gameObject);
	}


	public void CheckHasAnin ()
	{
		// goFsm is switched off before it is switched on again, so it restarts for each star.
		if (goFsm.activeSelf)
		{
			goFsm.SetActive (false);
		}
		if (imgsAnim.Count > 0)
		{
			isPlaying = true;
			// The star's image stays hidden and its marker shown until ShowCurFinish reveals it.
			curImage  = imgsAnim[0];
			imgsAnim.RemoveAt (0);
			curGo = gosAnim[0];
			gosAnim.RemoveAt (0);
			curImage.enabled = false;
			curGo.SetActive (true);
			animFinishTask.position = curImage.transform.position;
			goFsm.SetActive (true);
		}
		else
		{
			// With the queue empty, the box shake follows CanGetBox and the buttons are released.
			if ( animShake)
			{
				if (ZenveRix.LocalInt<MissionData,E_MissionData>.instance.CanGetBox)
				{
					animShake.Play ("Shake@BoxUI");
				}
				else
				{
					animShake.Stop ();
				}
			}
			isPlaying = false;
		}
	}

	public void ShowCurFinish ()
	{
		//为什么有可能为空?
		if (curImage)
		{
			curImage.enabled = true;
		}

		if (curGo)
		{
			curGo.SetActive (false);
		}
	}

	public void KMDebug ()
	{
		Debug.Log (" ---------KMDebug----------", gameObject);
		//测试播放动画的代码
		foreach (var image in imgsPve)
		{
			imgsAnim.Add (image);
		}

		foreach (var image in imgsPvp)
		{
			imgsAnim.Add (image);
		}

		foreach (var go in gosDoublePve)
		{
			gosAnim.Add (go);
		}

		foreach (var go in gosDoublePvp)
		{
			gosAnim.Add (go);
		}
		foreach (var image in imgsAnim)
		{
			image.enabled = false;
		}

		foreach (var go in gosAnim)
		{
			go.SetActive (true);
		}
		CheckHasAnin ();
	}


	public void KMEditor ()
	{
		Debug.Log (" ---------KMEditor----------", gameObject);
	}
}
