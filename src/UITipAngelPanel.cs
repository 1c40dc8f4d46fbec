/*
 * Angel skill tip that offers either two skills or one. Refresh with two models fills two items
 * and shows the two-skill layout. Refresh with one model fills the centre item, stores it and
 * shows the one-skill layout. Clicking an item records its model and plays a rewarded ad. The ad
 * callback shows the chosen skill in the second step and starts a KMTime count. When that count
 * completes, the skill is added through AngelSkillManager and the tip closes on the right-button
 * path. BtnGetSkill adds the stored single skill without an ad.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;

public class UITipAngelPanel:UITipPanel
{
    [SerializeField]GameObject goFirst;
    [SerializeField]GameObject goSecond;

    [SerializeField]UIAngelSkillItem skillItem1;
    [SerializeField]UIAngelSkillItem skillItem2;
    [SerializeField]UIAngelSkillItem skillCenter;
    [SerializeField]GameObject goTwoSkills;
    [SerializeField]GameObject goOneSkill;
    [SerializeField]UIAngelSkillItem selectItem;
    /// <summary>
    /// Skill to grant. It is set by the one-model Refresh or by the clicked item, and read later by
    /// the ad callback, CBFinished and BtnGetSkill.
    /// </summary>
    private ModelPassiveSkillAngel curModel;
    
    Transform m_trans;

    void Start()
    {
        m_trans = transform;

    }

    void OnEnable()
    {
        goFirst.SetActive(true);
        goSecond.SetActive(false);
    }

    public void Refresh(ModelPassiveSkillAngel item1,ModelPassiveSkillAngel item2)
    {
        skillItem1.Refresh(item1);
        skillItem2.Refresh(item2);
        goTwoSkills.SetActive(true);
        goOneSkill.SetActive(false);
    }

    public void Refresh(ModelPassiveSkillAngel item)
    {
        skillCenter.Refresh(item);
        curModel = item;
        goTwoSkills.SetActive(false);
        goOneSkill.SetActive(true);
    }

    #region 回调
    public void OnClickSkill1()
    {
        curModel = skillItem1.model;
        BtnSound.PlayBtnClick();
        Singleton<AdsDataManager>.instance.ShowAwardAd(EventAdCallBack);
    }
    public void OnClickSkill2()
    {
        curModel = skillItem2.model;
        BtnSound.PlayBtnClick();
        Singleton<AdsDataManager>.instance.ShowAwardAd(EventAdCallBack);
    }
    public void OnClickSkillCenter()
    {
        curModel = skillCenter.model;
        BtnSound.PlayBtnClick();
        Singleton<AdsDataManager>.instance.ShowAwardAd(EventAdCallBack);
    }
    void EventAdCallBack()
    {
        selectItem.Refresh(curModel);
        goFirst.SetActive(false);
        goSecond.SetActive(true);
        KMTime.AddTimeCount(1, CBFinished);
        Analytics.CustomEvent("ad_angel_skill_reward");
    }
    /// <summary>
    /// Acts only when cur equals max and m_trans still reads as a live object. AddSkill runs before
    /// BtnRight, so the manager's right callback sees the skill already added.
    /// </summary>
    void CBFinished(float cur,float max)
    {
        if (m_trans && cur == max)
        {
            Singleton<AngelSkillManager>.instance.AddSkill(curModel);
            BtnRight();
        }
    }

	/// <summary>
	/// 领取技能 只有一个技能的时候是这个回调
	/// </summary>
    public void BtnGetSkill()
    {
        BtnSound.PlayBtnClick();
        Singleton<AngelSkillManager>.instance.AddSkill(curModel);
        BtnRight();
    }
    #endregion
}
