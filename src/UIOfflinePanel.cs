/*
 * Offline-earnings popup. Award events set a pending flag that Update turns into a shown window
 * once no dancer flow is running. The player then collects the award once, or watches a rewarded
 * ad to roll a multiplier and collect that many times the award. The static instance and IsShowing
 * let other scripts open the window and see whether it is up.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;
using ZenveRix;

public class UIOfflinePanel : MonoBehaviour
{
    public static UIOfflinePanel instance = null;
    [SerializeField]
    private GameObject goParent;
    [SerializeField]
    private Text textAward;
    [SerializeField]
    private Button btnDouble;
    [SerializeField]
    private GameObject goAfterClickAd;
    [SerializeField]
    private GameObject goBeforeClickAd;
    [SerializeField]
    private Text txtDouble;
    [SerializeField]
    private GameObject goDouble;
    [SerializeField]
    private Image imgDouble;
    [SerializeField]
    private Sprite[] sprsDouble;
    /// <summary>
    /// Multiplier paid by BtnGetByAd; it stays 1 until an ad completes.
    /// </summary>
    private int curDouble = 1;
    public Transform transGold;
    bool needShowWindow = false;
    public static bool IsShowing = false;
    /// <summary>
    /// PlayerPrefs key marking that the first ad reward after the dance guide has been given.
    /// </summary>
    private string FirstKey = "OfflineFirst";

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        HeroData.eventOnOfflineAward += Check;
        Check(LocalString<HeroData, E_HeroAttribute>.instance.OfflineAward);
    }

    void OnDestroy()
    {
        HeroData.eventOnOfflineAward -= Check;
    }

    void Update()
    {
        // While a dancer flow runs, showing is deferred rather than dropped.
        if (needShowWindow && !BattleFlow.IsDancerFlow())
        {
            needShowWindow = false;
            Refresh();
        }
    }

    public void Check(BasicValue v)
    {
        // Awards below 1 never open the window.
        if (v >= new BasicValue(1))
        {
            needShowWindow = true;
        }
    }

    /// <summary>
    /// Resets the window to its pre-ad layout each time it opens.
    /// </summary>
    public void Refresh()
    {
        UIPopWindow.Show(goParent);
        if(textAward)
            textAward.text = LocalString<HeroData, E_HeroAttribute>.instance.OfflineAward.ToString();
        goDouble.SetActive(false);
        goAfterClickAd.SetActive(false);
        goBeforeClickAd.SetActive(true);
        IsShowing = true;
    }

    public void BtnClose()
    {
    }

    public void BtnGet()
    {
        OfflineAward.instance.GetAward(1, transGold.position);
        UIPopWindow.Hide(goParent);
        BtnSound.PlayBtnClick();
        IsShowing = false;
    }

    public void BtnGetDouble()
    {
        Debug.Log(" AD look");
        AdsDataManager.instance.ShowAwardAd(AdCallBack);
    }

    /// <summary>
    /// Runs after the rewarded ad. Before the dance guide is finished the multiplier is 5; after
    /// it, the first ad also gives 5 and records the key, and later ads roll 2 to 5, since integer
    /// Random.Range excludes its upper bound.
    /// </summary>
    void AdCallBack ()
    {
        curDouble = 5;
        if (LocalInt<GuideData, ED_Guide>.instance.IsFinishDance())
        {
            if (PlayerPrefs.GetInt(FirstKey, 0) == 0)
            {
                PlayerPrefs.SetInt(FirstKey, 1);
                PlayerPrefs.Save();
            }
           else
                curDouble = UnityEngine.Random.Range(2, 6);
        }
        goBeforeClickAd.SetActive(false);
        txtDouble.text = string.Empty + curDouble + "倍奖励";
        goDouble.SetActive(true);
        BtnSound.PlayBtnClick();
        Analytics.CustomEvent("ad_offline_reward");
    }

    public void BtnGetByAd()
    {
        OfflineAward.instance.GetAward(curDouble, transGold.position);
        UIPopWindow.Hide(goParent);
        BtnSound.PlayBtnClick();
        IsShowing = false;
    }

    /// <summary>
    /// The index is the multiplier minus one, so sprsDouble holds one sprite per multiplier
    /// starting at 1; e.g. 3x uses element 2.
    /// </summary>
    public void SetDouble(int index)
    {
        if(imgDouble)
            imgDouble.sprite = sprsDouble[index];
    }

    public void SetDoubleToCurrent()
    {
        SetDouble(curDouble - 1);
        if (textAward)
            textAward.text = ((double)curDouble * LocalString<HeroData, E_HeroAttribute>.instance.OfflineAward) + string.Empty;
        goAfterClickAd.SetActive(true);
    }

    public void KMDebug()
    {
        Debug.Log(" ---------KMDebug----------", gameObject);
    }

    public void KMEditor()
    {
        Debug.Log(" ---------KMEditor----------", gameObject);
    }
}
