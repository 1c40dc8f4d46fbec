/*
 * Two-step reward tip. OnEnable resets it to the first step, and BtnAd plays a rewarded ad. The ad
 * callback switches to the second step, starts a KMTime count and, once that count completes,
 * closes the tip through the manager's right-button path. SetIconAndValue copies the icon and
 * value into the second-step widgets as well as the base ones.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;
public class UITipAngelMoneyPanel:UITipPanel
{
    [SerializeField]GameObject goFirstStep;
    [SerializeField]GameObject goSecondStep;
    [SerializeField]Image imgIcon02;
    [SerializeField]Text txtValue02;

    Transform m_Trans;

    void Start()
    {
        m_Trans = transform;
    }

    /// <summary>
    /// Reset on every enable, so a reopened tip starts again at the first step.
    /// </summary>
    void OnEnable()
    {
        goFirstStep.SetActive(true);
        goSecondStep.SetActive(false);
    }

    public override void SetIconAndValue(Sprite spr, string txt)
    {
        base.SetIconAndValue(spr, txt);

        if (imgIcon02)
        {
            imgIcon02.sprite = spr;
        }
        if (txtValue02)
        {
            txtValue02.text = txt;
        }
    }

    public void BtnAd()
    {
        BtnSound.PlayBtnClick();
        Singleton<AdsDataManager>.instance.ShowAwardAd(AdCallBack);
    }
    void AdCallBack()
    {
        goFirstStep.SetActive(false);
        goSecondStep.SetActive(true);
        KMTime.AddTimeCount(1, CBFinished);
        Analytics.CustomEvent("ad_angel_money_reward");
    }
    /// <summary>
    /// Closes only on the call where cur equals max. m_Trans, set in Start, reads false once the
    /// object is destroyed, so a late call does nothing. It calls base.BtnRight, so no click sound
    /// plays here.
    /// </summary>
    void CBFinished(float cur, float max)
    {
        if (m_Trans && cur == max)
        {
            base.BtnRight();
        }
    }
    public override void BtnLeft()
    {
        base.BtnLeft();
        BtnSound.PlayBtnCancel();
    }
    public override void BtnRight()
    {
        base.BtnRight();
        BtnSound.PlayBtnClick();
    }

    /// <summary>
    /// The icon position comes from the second-step image rather than the base icon.
    /// </summary>
    public override Vector3 GetIconPos()
    {
        return imgIcon02.transform.position;
    }
}
