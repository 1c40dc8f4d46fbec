/*
 * Singleton that wraps SignData and applies skill rewards as passive skills on a shared BuffModel.
 * On Init it re-adds the skills from days already signed. Sign saves progress and then raises
 * eventOnSign for listeners such as the red point. Two ContextMenu entries let a developer move
 * the last sign-in back a day or clear the data.
 */
using UnityEngine;
using System.Collections.Generic;
using ZenveRix;

public class SignManager : Singleton<SignManager>
{
    public delegate void DelOnSign();
    public static DelOnSign eventOnSign;
    /// <summary>
    /// This is static, so the buff list is shared by all instances; OnDestroy clears it.
    /// </summary>
    static BuffModel buffModel = new BuffModel("SignBuff");

    // Use this for initialization
    void Start()
    {

    }


    protected override void Init()
    {
        base.Init();
        // Only the day count is stored, so skill buffs from earlier sessions are rebuilt here.
        LoadSkill();
    }
    void LoadSkill()
    {
        List<ModelActivity> list = LocalString<SignData, ED_Sign>.instance.GetHasModels();
        for (int i = 0; i < list.Count; i++)
        {
            AddSkill(list[i]);
        }
    }
    private void OnDestroy()
    {
        buffModel.ClearSkills();
    }
    public void AddSkill(ModelActivity m)
    {
        // Non-skill rewards are skipped, since their modelSkill is null.
        if (m.IsSkillAward())
        {
            buffModel.AddPassiveSkill(m.modelSkill);
        }
    }
    /// <summary>
    /// 是否能签到
    /// </summary>
    /// <returns></returns>
    public bool CanSign()
    {
        return LocalString<SignData, ED_Sign>.instance.CanSign();
    }
    public bool Sign()
    {
        if (CanSign())
        {
            LocalString<SignData, ED_Sign>.instance.Sign();
            // Saving happens before the event, so listeners read the updated state.
            LocalString<SignData, ED_Sign>.instance.SaveData();
            if (eventOnSign != null)
            {
                eventOnSign();
            }
            return true;
        }
        else
        {
            // On refusal it shows a toast and returns false, which stops UISignManager from
            // granting the reward.
            ToastManager.Show("当前不能签到");
            return false;
        }
    }
    /// <summary>
    /// 是否已经领取
    /// </summary>
    /// <param name="m"></param>
    /// <returns></returns>
    public bool IsTaken(ModelActivity m)
    {
        return LocalString<SignData, ED_Sign>.instance.IsTaken(m);
    }
    public bool IsCurrent(ModelActivity m)
    {
        return LocalString<SignData, ED_Sign>.instance.IsCurrent(m);
    }
    /// <summary>
    /// 大厅红点条件
    /// </summary>
    /// <returns></returns>
    public bool HasRedPoint()
    {
        return CanSign();
    }

    //---------------------------

    [ContextMenu("重置签到时间为昨天")]
    public void KMDebug()
    {
        Debug.Log("重置签到时间为昨天");
        // Writes yesterday's midnight ticks so that CanSign passes again today.
        LocalString<SignData, ED_Sign>.instance.SetData(ED_Sign.LastDate,
            TimeManager.nowTime.AddDays(-1).Date.Ticks.ToString());
        LocalString<SignData, ED_Sign>.instance.SaveData();
    }
    [ContextMenu("删除签到数据")]
    public void KMDel()
    {
        LocalString<SignData, ED_Sign>.instance.ClearData();
    }

}
