/*
 * Panel controller for the PVP rank reward activity. Start creates one UIA_PvpStepItem per table
 * row under parentItem and shows the time left in the activity. Later OnEnable calls refresh the
 * existing rows, so claim states update whenever the panel is shown again. Awake sets a static
 * instance.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using System.Collections.Generic;

public class UIA_PvpStepCtrl : MonoBehaviour
{
    [SerializeField]
    private Text txtTimeTip;
    [SerializeField]
    private UIA_PvpStepItem prbItem;
    [SerializeField]
    private GameObject parentItem;
    public static UIA_PvpStepCtrl instance;
    /// <summary>
    /// OnEnable runs before Start on the first activation, so this flag keeps it from refreshing
    /// rows that don't exist yet.
    /// </summary>
    private bool isInit;
    List<UIA_PvpStepItem> listItems = new List<UIA_PvpStepItem>();


    private void Awake()
    {
        instance = this;
    }
    // Use this for initialization
    void Start()
    {
        isInit = true;
        List<ModelActivityPvpStep> list
            = StaticJson<StaticActivityPvpStep>.Instance().listModel;
        for (int i = 0; i < list.Count; i++)
        {
            UIA_PvpStepItem item = KMTools.AddChild<UIA_PvpStepItem>
                (parentItem, prbItem,true,false);
            item.Refresh(list[i]);
            listItems.Add(item);
        }
        RefreshTxtTip();
    }

    private void RefreshTxtTip()
    {
        if (txtTimeTip != null)
        {
            string tip = string.Empty;
            bool isOpen = ZenveRix
.LocalInt<A_PvpStepData, ED_A_PvpStep>.instance.IsOpen();
            if (isOpen)
            {
                //活动开启了
                DateTime createT = AV_Manager.curPlayerObj.CreatedAt.Value;
                // The end time is the player's account creation time plus the A_PvpStep_Day
                // global, so each player has their own window.
                DateTime endTime = createT.AddDays(GlobalParms.
                    GetInt("A_PvpStep_Day"));
                TimeSpan remainTime = endTime - TimeManager.nowTime;

                // Shows whole days and switches to hours in the last day. For example, 1 day 5
                // hours shows "1" days, and 0 days 5 hours shows "5" hours.
                string remainStr = remainTime.Days + "天";
                if (remainTime.Days == 0)
                {
                    remainStr = remainTime.Hours + "时";
                }

                tip = "离活动结束还有" + remainStr;
            }
            else
            {
                tip = "活动已结束";
            }
            txtTimeTip.text = tip;

        }
    }

    private void OnEnable()
    {
        if (isInit)
        {
            for (int i = 0; i < listItems.Count; i++)
            {
                listItems[i].Refresh();
            }
        }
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
