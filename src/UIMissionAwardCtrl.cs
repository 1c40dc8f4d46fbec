/*
 * Queues mission award popups and plays them one pair at a time. Show adds two ShowInfo entries:
 * the finished mission with its reward, and its replacement with a zero reward. Update then
 * removes both entries together and passes them to BeginShow once nothing else is on screen.
 * BeginShow fills the two item views and turns on goFsm. The public FinishAnimEnter and
 * FinishAnimNewExit then draw the gem drop and end the popup, so isShowing stays true until
 * FinishAnimNewExit runs.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIMissionAwardCtrl : MonoBehaviour
{
    /// <summary>
    /// Set in Awake. Show returns false while no instance exists, and MissionManager then pays the
    /// reward directly.
    /// </summary>
    private static UIMissionAwardCtrl instance;
    [SerializeField] private UIMissionItem showItem;
    [SerializeField] private UIMissionItem newItem;
    [SerializeField] private Transform startTrans;


    [SerializeField] private GameObject goFsm;

    private bool isShowing = false;

    private ShowInfo curShow;

    public List<ShowInfo> listShow = new List<ShowInfo>();
    /// <summary>
    /// False during dancer battle and dancer training flows, so queued popups wait until another
    /// flow is entered.
    /// </summary>
    private bool canShow = true;

    // Use this for initialization
    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        BattleFlow.eventOnFlowEnter += OnFlowEnter;
    }

    void OnDestroy()
    {
        BattleFlow.eventOnFlowEnter -= OnFlowEnter;
    }

    void OnFlowEnter(BattleFlowType tp)
    {
        if (tp == BattleFlowType.DancerBattle ||
            tp == BattleFlowType.DancerTrain)
        {
            canShow = false;
        }
        else
        {
            canShow = true;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Checked only every fifth frame, and only when this popup, the PVP level-up panel and the
        // reborn animation are all idle.
        if (listShow.Count > 0 && Time.frameCount % 5 == 0 && canShow)
        {
            if (!isShowing)
            {
                if (!UITipPvpLvUpPanel.isShowing)
                {
                    if (!UIRebornAnimCtrl.instance.IsShowing)
                    {
                        // Reads two entries in a row. This works because Show always adds entries
                        // in pairs: the finished mission, then its replacement.
                        ShowInfo t = listShow[0];
                        listShow.RemoveAt(0);
                        ShowInfo t2 = listShow[0];
                        listShow.Remove(t2);

                        BeginShow(t, t2);
                    }
                }
            }
        }
    }

    void AddShow(ShowInfo info)
    {
        listShow.Add(info);
    }

    //Add 的方式 等待第一个显示完毕后 再显示
    public static bool Show(int stars, string desc, BasicValue bv, bool isPve, int newStars, string newDesc, bool newIsPve)
    {
        if (instance)
        {
            instance.AddShow(new ShowInfo(stars, desc, bv, isPve));
            instance.AddShow(new ShowInfo(newStars, newDesc, new BasicValue(0), newIsPve));
            return true;
        }

        return false;
    }

    //立刻显示
    private void BeginShow(ShowInfo info, ShowInfo info2)
    {
        isShowing = true;
        curShow = info;
        showItem.RefreshByPop(info.stars, info.desc, false, info.isPve);
        newItem.RefreshByPop(info2.stars, info2.desc, true, info2.isPve);
        goFsm.SetActive(true);
    }

    public void FinishAnimEnter()
    {
        // The number of gem drops comes from the reward's largeValue; the second entry's zero
        // reward is never drawn because only curShow is used.
        int count = (int)curShow.bv.largeValue;

        DropCtrl.Draw(DropType.Gem, curShow.bv, count, startTrans.position, true, -1f, false);
    }

    public void FinishAnimNewExit()
    {
        goFsm.SetActive(false);
        // Lets Update start the next queued pair.
        isShowing = false;
    }

    public void KMDebug()
    {
        Debug.Log(" ---------KMDebug----------", gameObject);
        BeginShow(new ShowInfo(2, "测试任务", new BasicValue(5), true), new ShowInfo(2, "测试任务", new BasicValue(5), true));
    }

    public void KMEditor()
    {
        Debug.Log(" ---------KMEditor----------", gameObject);
    }

    public struct ShowInfo
    {
        public int stars;
        public string desc;
        public BasicValue bv;
        public bool isPve;

        public ShowInfo(int i, string d, BasicValue b, bool pve)
        {
            stars = i;
            desc = d;
            bv = b;
            isPve = pve;
        }
    }
}
