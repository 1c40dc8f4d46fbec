/*
 * Keeps guide progress as ints keyed by ED_Guide. Each flow has its own done flag, CurBaseStep
 * holds the int of the next base stage starting at 1, and the value BaseFinished means the whole
 * base guide is done.
 */
using ZenveRix;
using UnityEngine;

public class GuideData : ZenveRix.LocalInt<GuideData, ED_Guide>
{
    protected override int GetDefaultValue(ED_Guide e)
    {
        if (e == ED_Guide.CurBaseStep)
        {
            return 1;
        }
        return base.GetDefaultValue(e);
    }

    /// <summary>
    /// 返回当前已完成的额新手阶段（此阶段尚未完成）
    /// </summary>
    /// <returns></returns>
    public ED_Guide GetCurBaseStage()
    {
        return (ED_Guide)GetData(ED_Guide.CurBaseStep);
    }

    public bool IsFinishFlow(ED_Guide e)
    {
        // Once everything is finished, any flow ordered before BaseFinished reports done even if
        // its own flag is still 0.
        if ((int)e < (int)ED_Guide.BaseFinished && IsFinishAll())
        {
            return true;
        }
        return GetData(e) != 0;
    }

    public bool IsFinishDance()
    {
        // True once the step has moved past GivePlayerGold, for example after
        // SetBaseStepFinished(GivePlayerGold) stores that value plus one.
        return GetData(ED_Guide.CurBaseStep) > (int)ED_Guide.GivePlayerGold;
    }

    public bool IsFinishAll()
    {
        return GetData(ED_Guide.CurBaseStep) == (int)ED_Guide.BaseFinished;
    }

    public void GMFinishedAdd()
    {
        SetData(ED_Guide.CurBaseStep, (int)ED_Guide.BaseFinished);
    }

}
