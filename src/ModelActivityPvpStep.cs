/*
 * Wraps one row of the PVP rank reward table: a target step and a reward. CanGet runs three checks
 * in order: the activity is open, A_PvpStepData still allows the claim, and the step is reached.
 * GetSpr returns a box sprite for shop-box IDs and the gem sprite for anything else.
 */
using UnityEngine;

public class ModelActivityPvpStep : ModelBase<StaticActivityPvpStep>
{
    #region 属性


    public int Step { get { return GetInt("step"); } }
    public string StepName
    {
        get { return StaticJson<StaticVersusRank>.Instance().GetStageName(Step); }
    }
    public int rewardId { get { return GetInt("rewardId"); } }
    public int rewardNum { get { return GetInt("rewardNum"); } }
    #endregion
    #region 构造
    public ModelActivityPvpStep(int id)
        : base()
    {
        SetTemplateID(id);
    }
    #endregion


    #region 方法  

    public bool CanGet()
    {
        // A closed activity blocks claiming before any other check runs.
        if (!ZenveRix.LocalInt<A_PvpStepData, ED_A_PvpStep>.instance.IsOpen()) { return false; }
        bool result = CanByNotGet();
        if (result)
        {
            return CanByStep();
        }
        return result;
    }
    /// <summary>
    /// 是否达成了任务，并且没有领取过
    /// </summary>
    /// <returns></returns>
    public bool CanByNotGet()
    {
        return ZenveRix.LocalInt<A_PvpStepData, ED_A_PvpStep>.instance.CanGet(this);
    }
    /// <summary>
    /// 满足任务的条件
    /// </summary>
    /// <returns></returns>
    public bool CanByStep()
    {
        // Passes when CurStep is at or below this row's step; for example, CurStep 2 passes for
        // step 2 or 5 but not for step 1.
        return ZenveRix.LocalInt<A_PvpStepData, ED_A_PvpStep>
            .instance.CurStep <= Step;
    }
    public Sprite GetSpr()
    {
        Sprite spr = SpriteRes.GetUI(SpriteRes.ResType.Gem);
        if (IsShopBox())
        {
            //自定义的奖励
            string resName = StaticJson<StaticShopBoxContent>.Instance().GetResName(rewardId);
            spr = SpriteRes.GetBoxSpr(resName);
        }
        return spr;
    }
    public bool IsDiamond()
    {
        return rewardId == 100002;
    }
    public bool IsShopBox()
    {
        // Any ID above 160000 is treated as a shop box; GetSpr and the item UI both branch on
        // this.
        return rewardId > 160000;
    }
    #endregion
}
