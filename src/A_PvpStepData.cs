/*
 * Stores, as integers keyed by ED_A_PvpStep, the lowest PVP stage reached during a time-limited
 * activity and a claim flag for each reward. Writes to the stage only go through while the
 * activity window is open. Each reward's claim flag is found by building an enum member name from
 * the reward's templateID.
 */
using UnityEngine;
using ZenveRix;
using System;

public class A_PvpStepData : LocalInt<A_PvpStepData, ED_A_PvpStep>
{
    public int CurStep
    {
        get
        {
            return GetData(ED_A_PvpStep.CurStep);
        }
        set
        {
            if (IsOpen())
            {
                SetData(ED_A_PvpStep.CurStep, value);
                Debug.Log("设置了段位 " + value);
            }
        }
    }

    protected override int GetDefaultValue(ED_A_PvpStep e)
    {
        // Every key except CurStep defaults to 1, so a claim flag that was never written reads as
        // claimable. CurStep starts from the stage stored in PVPData.
        int v = 1;
        switch (e)
        {
            case ED_A_PvpStep.CurStep:
                v = ZenveRix.LocalString<PVPData, ED_PvpData>.instance.Stage;
                break;
            default:
                break;
        }
        return v;
    }

    public bool CanGet(ModelActivityPvpStep m)
    {
        string value = "CanGet" + m.templateID;
        // The member name is "CanGet" followed by the templateID, so templateID 3 maps to
        // "CanGet3"; a value of 1 means the reward is claimable.
        ED_A_PvpStep e = KMTools.StringToEnum<ED_A_PvpStep>(value);
        return GetData(e) == 1;
    }

    public void TakeItem(ModelActivityPvpStep m)
    {
        string value = "CanGet" + m.templateID;
        ED_A_PvpStep e = KMTools.StringToEnum<ED_A_PvpStep>(value);
        SetData(e, 0);
        SaveData();
    }

    public bool IsOpen()
    {
        if (!AV_Manager.hasPlayerData)
        {
            return false;
        }
        DateTime dtt = (DateTime)AV_Manager.curPlayerObj.CreatedAt;
        // The window runs from account creation for the number of days in the "A_PvpStep_Day"
        // parameter.
        return TimeManager.nowTime < dtt.AddDays(GlobalParms.GetInt("A_PvpStep_Day"));
    }
}
