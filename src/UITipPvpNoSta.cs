/*
 * Stamina tip; Refresh puts the current recovery time into the content. The right button does not
 * close directly: it plays a rewarded ad. Only the ad callback closes the tip through the
 * manager's right path, which runs the stored callback, and then logs an analytics event.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;

public class UITipPvpNoSta : UITipPanel
{
    public void Refresh()
    {
        SetContent("你的队员由于体能不足，无法尬舞，你可以选择欣赏一部大片加快每位队员" + Singleton<PVPRecoverManager>.instance.CurRecoverTime + "分钟体能冷却时间");
    }

    public override void BtnLeft()
    {
        base.BtnLeft();
        BtnSound.PlayBtnCancel();
    }
    public override void BtnRight()
    {
        BtnSound.PlayBtnClick();
        Singleton<AdsDataManager>.instance.ShowAwardAd(CallBack);
    }
    void CallBack()
    {
        UITipManager.instance.BtnRight();
        Analytics.CustomEvent("ad_dance_recover_reward");
    }
}
