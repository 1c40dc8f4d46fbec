/*
 * Listens for PVP stage events and records a new stage into A_PvpStepData only when it is below
 * the stored one, then raises eventOnRefresh so listeners such as the activity red point can
 * redraw. GetAward first checks the activity window and then the reward's claim flag before
 * clearing that flag. The manager subscribes in Start and unsubscribes in OnDestroy.
 */
using UnityEngine;
using System.Collections.Generic;
using ZenveRix;
public class A_PvpStepManager : Singleton<A_PvpStepManager>
{
    public delegate void DelOnRefresh();
    public static DelOnRefresh eventOnRefresh;
    void Start()
    {
        PVPPlayerManager.eventOnStage += OnStep;
    }
    void OnDestroy()
    {
        PVPPlayerManager.eventOnStage -= OnStep;
    }

    void OnStep(int step)
    {
        Debug.Log(LocalInt<A_PvpStepData, ED_A_PvpStep>.instance.CurStep + "------" + step);
        // Only a smaller step replaces the stored one, so the stored value tracks the lowest step
        // seen. With 5 stored, an event of 3 stores 3 and an event of 7 is ignored.
        if (LocalInt<A_PvpStepData, ED_A_PvpStep>.instance.CurStep > step)
        {
            LocalInt<A_PvpStepData, ED_A_PvpStep>.instance.CurStep = step;
            LocalInt<A_PvpStepData, ED_A_PvpStep>.instance.SaveData();
            RefreshEvent();
        }
    }

    public void GetAward(ModelActivityPvpStep m)
    {
        if (!LocalInt<A_PvpStepData, ED_A_PvpStep>.instance.IsOpen())
        {
            ToastManager.Show("活动未开启");
            return;
        }

        if (LocalInt<A_PvpStepData, ED_A_PvpStep>.instance.CanGet(m))
        {
            // TakeItem sets the flag to 0 and saves it, so a second call for the same reward takes
            // the else branch.
            LocalInt<A_PvpStepData, ED_A_PvpStep>.instance.TakeItem(m);
            RefreshEvent();
        }
        else
        {
            ToastManager.Show("未达到段位要求");
        }
    }

    private void RefreshEvent()
    {
        if (eventOnRefresh != null)
        {
            eventOnRefresh();
        }
    }

    /// <summary>
    /// 是否出现红点
    /// </summary>
    /// <returns></returns>
    public bool HasRedPoint()
    {
        // The red point shows as soon as any configured reward model reports that it can be
        // claimed.
        List<ModelActivityPvpStep> ms = StaticJson<StaticActivityPvpStep>.Instance().listModel;
        for (int i = 0; i < ms.Count; i++)
        {
            if (ms[i].CanGet())
            {
                return true;
            }
        }
        return false;
    }

    public void KMEditor()
    {
        Debug.Log(" ---------KMEditor----------", gameObject);
    }
}
