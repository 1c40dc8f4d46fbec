/*
 * Shows one achievement row: its name, info text, one star per claimed tier, a progress bar and
 * the reward of the current tier, and it handles the claim button. Refresh is driven by statistic
 * changes routed from UIAchievementCtrl and acts only on the statistic that matches the model's
 * achType. When every tier is claimed and the model has a nextId, the row rebinds to that next
 * achievement and redraws. BtnGet grants the current tier's reward, advances and saves the step,
 * then refreshes.
 */
using UnityEngine;
using UnityEngine.UI;
using ZenveRix;

public class UIAchieveItem : MonoBehaviour
{
    public ModelAchievement model;
    /// <summary>
    /// 领取按钮
    /// </summary>
    [SerializeField]
    Button btnGetReward;
    /// <summary>
    /// 名字
    /// </summary>
    [SerializeField]
    Text textName;
    /// <summary>
    /// 描述信息
    /// </summary>
    [SerializeField]
    Text textInfo;
    /// <summary>
    /// 星星0~5个
    /// </summary>
    [SerializeField]
    Image[] imgsStar;

    /// <summary>
    /// 滑动条
    /// </summary>
    [SerializeField]
    Slider sldStage;

    /// <summary>
    /// 滑动条文字表现
    /// </summary>
    [SerializeField]
    Text textStage;

    /// <summary>
    /// 奖励类容器
    /// </summary>
    [SerializeField]
    GameObject goRewardParent;
    /// <summary>
    /// 奖励类型图片
    /// </summary>
    [SerializeField]
    Image imgRewardType;
    /// <summary>
    /// 奖励数量文本
    /// </summary>
    [SerializeField]
    Text textReward;
    [SerializeField]
    Image rewardIcon;
    [SerializeField]
    Image imgRoleBg1;
    [SerializeField]
    Image imgRoleBg2;
    [SerializeField]
    Image imgRoleBg3;
    [SerializeField]
    Image imgRoleFrame;
    /// <summary>
    /// 奖励数量
    /// </summary>
    [SerializeField]
    Text rewardNum;
    /// <summary>
    /// 已领取骚年
    /// </summary>
    [SerializeField]
    GameObject gotObj;
    /// <summary>
    /// 领取按钮
    /// </summary>
    [SerializeField]
    Button getBtn;
    /// <summary>
    /// 红点
    /// </summary>
    [SerializeField]
    Image imgRedPoint;
    /// <summary>
    /// Amount that the KMDebug context menu adds to this row's statistic.
    /// </summary>
    public int testAddCount = 10;

    void Start()
    {
    }

    public void Init(ModelAchievement item)
    {
        model = item;
        // The GameObject name carries the id and statistic type, so rows can be told apart in the
        // hierarchy.
        name = "Item_" + item.templateID + "_" + item.achType;
    }

    /// <summary>
    /// 领奖之后跳转到下一个成就
    /// </summary>
    /// <param name="id"></param>
    private void SetToBefore(int id, string value)
    {
        // Rebinding then calling Refresh again repeats for each fully claimed achievement that has
        // a nextId. The chain stops at an achievement that is not fully claimed, or at one whose
        // nextId is 0.
        ModelAchievement am = LocalListString<AchievementData, E_AchievementData>.instance.GetModel(id);
        Init(am);
        Refresh(model.achType, value);
    }

    public void Refresh(E_Statistic e, string value)
    {
        if (model == null)
        {
            return;
        }
        // Statistic events cover every type, so a row ignores any type other than its own.
        if (e != model.achType)
        {
            return;
        }
        int step = LocalListString<AchievementData, E_AchievementData>.instance.GetStep(model.templateID);
        bool finishAll = model.IsFinishAll(step);

        if (finishAll && model.nextId != 0)
        {
            SetToBefore(model.nextId, value);
            return;
        }
        // The role background and frame images are hidden on every refresh; only the StaticDropBox
        // branch below turns them back on.
        if (imgRoleBg1 != null)
        {
            imgRoleBg1.enabled = false;
        }
        if (imgRoleBg2 != null)
        {
            imgRoleBg2.enabled = false;
        }
        if (imgRoleBg3 != null)
        {
            imgRoleBg3.enabled = false;
        }
        if (imgRoleFrame != null)
        {
            imgRoleFrame.enabled = false;
        }
        if (textInfo != null)
        {
            textInfo.text = model.GetInfo(step);
        }
        if (textName != null)
        {
            textName.text = model.GetName(step);
        }

        float p = model.GetStagePercent();
        bool finishOne = p >= 1;
        if (imgsStar != null && imgsStar.Length > 0)
        {
            for (int i = 0; i < imgsStar.Length; i++)
            {
                // Stars follow claimed tiers; at step 3 with five star images, the first three are
                // shown.
                imgsStar[i].gameObject.SetActive(step > i);
            }
        }

        // With every tier claimed and no next achievement, the reward widgets are hidden and the
        // "got" marker is shown.
        if (finishAll)
        {
            if (imgRedPoint != null)
            {
                imgRedPoint.enabled = false;
            }
            if (goRewardParent != null)
            {
                goRewardParent.SetActive(false);
            }
            if (gotObj != null)
            {
                gotObj.SetActive(true);
            }
            if (getBtn != null)
            {
                getBtn.gameObject.SetActive(false);
            }
            if (imgRewardType != null)
            {
                imgRewardType.enabled = false;
            }
            if (textReward != null)
            {
                textReward.enabled = false;
            }
            if (rewardNum != null)
            {
                rewardNum.enabled = false;
            }
            if (rewardIcon != null)
            {
                rewardIcon.enabled = false;
            }
        }
        else
        {
            if (imgRedPoint != null)
            {
                // The red point marks a tier whose target is reached but whose reward is not yet
                // claimed.
                imgRedPoint.enabled = finishOne;
            }
            if (gotObj != null)
            {
                gotObj.SetActive(false);
            }
            if (textReward != null)
            {
                // textReward shows the raw reward value, while rewardNum below shows a label
                // formatted for the reward type.
                textReward.text = model.GetReward(step) + "";
            }
            if (rewardNum != null)
            {
                E_AchAward type = model.GetMoneyType(step);
                int rewardValue = model.GetReward(step);
                string str = string.Empty;
                switch (type)
                {
                    case E_AchAward.Gold:
                    case E_AchAward.Gem:
                    case E_AchAward.Reborn:
                        str = rewardValue.ToString();
                        break;
                    case E_AchAward.Action:
                        ModelRoleDance mrd = StaticJson<StaticRoleDance>.Instance().GetModel(rewardValue);
                        str = mrd.Name;
                        break;
                    case E_AchAward.DropBox:
                        // Values below 170000 are looked up in the shop box content table and all
                        // others in the drop box table. BtnGet and UIAchievementCtrl.GetSprite use
                        // the same split.
                        if (rewardValue < 170000)
                        {
                            str = StaticJson<StaticShopBoxContent>.Instance().GetName(rewardValue);
                        }
                        else
                        {
                            str = StaticJson<StaticDropBox>.Instance().GetName(rewardValue);
                        }
                        break;
                    case E_AchAward.StaticDropBox:
                        ModelDropStaticBox mdsb = StaticJson<StaticDropStaticBox>.Instance().GetModel(rewardValue);
                        ModelRole mr = mdsb.GetDefaultRole();
                        if (mr != null)
                        {
                            // Background 1, 2 or 3 matches the role quality; any other quality
                            // shows only the frame.
                            if (mr.quality == 1 && imgRoleBg1 != null)
                            {
                                imgRoleBg1.enabled = true;
                            }
                            if (mr.quality == 2 && imgRoleBg2 != null)
                            {
                                imgRoleBg2.enabled = true;
                            }
                            if (mr.quality == 3 && imgRoleBg3 != null)
                            {
                                imgRoleBg3.enabled = true;
                            }
                            if (imgRoleFrame != null)
                            {
                                imgRoleFrame.enabled = true;
                            }
                        }
                        break;
                }
                rewardNum.text = str + "";
            }
            if (imgRewardType != null)
            {
                // Both images get the same sprite from the controller for the current tier.
                imgRewardType.sprite = UIAchievementCtrl.instance.GetSprite(model);
            }
            if (rewardIcon != null)
            {
                rewardIcon.sprite = UIAchievementCtrl.instance.GetSprite(model);
            }
        }
        if (sldStage != null)
        {
            sldStage.gameObject.SetActive(true);
            string nowvalue = value;
            string finish = model.GetFinishTarget(step);
            // For FinishedPvpStep the text shows "0 / 1" or "1 / 1" instead of the raw statistic
            // and target.
            if (e == E_Statistic.FinishedPvpStep)
            {
                nowvalue = finishOne ? "1" : "0";
                finish = "1";
            }
            if (textStage != null)
            {
                // Once the target is reached, the text shows target over target; a value of 12
                // against a target of 10 shows "10 / 10".
                if (finishOne)
                {
                    textStage.text = finish + " / " + finish;
                }
                else
                {
                    textStage.text = nowvalue + " / " + finish;
                }
            }
            sldStage.value = p;
        }
    }

    /// <summary>
    /// 是否完成当前
    /// </summary>
    /// <returns></returns>
    public bool IsFinished()
    {
        float p = model.GetStagePercent();
        bool finishOne = p >= 1;
        return finishOne;
    }

    /// <summary>
    /// 完成所有成就
    /// </summary>
    /// <returns></returns>
    public bool IsFinishAll()
    {
        int step = LocalListString<AchievementData, E_AchievementData>.instance.GetStep(model.templateID);
        return model.IsFinishAll(step);
    }

    public void BtnGet()
    {
        // The step is read before it is advanced, so the reward granted belongs to the tier just
        // completed.
        int step = LocalListString<AchievementData, E_AchievementData>.instance.GetStep(model.templateID);

        float p = model.GetStagePercent();
        bool finishOne = p >= 1;
        if (!finishOne)
        {
            ToastManager.Show("成就未完成");
            return;
        }

        if (model.IsFinishAll())
        {
            ToastManager.Show("已获得");
            return;
        }

        SoundManager.PlaySound("Achive_Done", transform.position);
        E_AchAward type = model.GetMoneyType(step);
        int value = model.GetReward(step);
        switch (type)
        {
            case E_AchAward.Gold:
                {
                    // Gold always passes 5 as the count argument to DropCtrl.Draw.
                    DropCtrl.Draw(DropType.Gold, new BasicValue(value), 5, rewardIcon.transform.position);
                }
                break;
            case E_AchAward.Gem:
                {
                    int count = value;
                    // The count passed to DropCtrl.Draw is reduced while the full value is still
                    // passed as BasicValue. Above 25, an even count is halved, otherwise a
                    // multiple of 5 is divided by 5. So 100 gives 50, 35 gives 7, and 27 stays 27.
                    if (count > 25)
                    {
                        if (count % 2 == 0)
                        {
                            count /= 2;
                        }
                        else if (count % 5 == 0)
                        {
                            count /= 5;
                        }
                    }
                    DropCtrl.Draw(DropType.Gem, new BasicValue(value), count, rewardIcon.transform.position);
                }
                break;
            case E_AchAward.Reborn:
                {
                    int count = value;
                    if (count > 25)
                    {
                        // The Reborn count argument is capped at 25; the full value is still
                        // passed.
                        count = 25;
                    }
                    DropCtrl.Draw(DropType.RebornToCurrent, new BasicValue(value), count, rewardIcon.transform.position);
                }
                break;
            case E_AchAward.Action:
                LocalListInt<RoleActionData, ED_RoleAction>.instance.AddAction(value);
                LocalListInt<RoleActionData, ED_RoleAction>.instance.SaveData();
                UIAchievementCtrl.instance.OpenCard(value);
                Debug.Log("获取到了成就动作 " + value);
                break;
            case E_AchAward.StaticDropBox:
                ModelDropStaticBox msb = StaticJson<StaticDropStaticBox>.Instance().GetModel(value);
                msb.Init();
                Singleton<DropManager>.instance.OpenStaticBox(msb);
                UIAchievementCtrl.instance.OpenStaticBox(msb);
                break;
            case E_AchAward.DropBox:
                if (value < 170000)
                {
                    ModelShopBoxContent msbc = StaticJson<StaticShopBoxContent>.Instance().GetModel(value);
                    Singleton<ShopManager>.instance.OpenShopBox(msbc, true);
                    UIAchievementCtrl.instance.OpenShopBox(msbc);
                }
                else
                {
                    ModelDropBox mdb = new ModelDropBox(value, false);
                    Singleton<DropManager>.instance.OpenBox(mdb, false);
                    UIAchievementCtrl.instance.OpenModelDropBox(mdb);
                }
                break;
            default: Debug.LogError("reward type is error " + type); break;
        }
        // The step is advanced and saved after the reward is granted. Refresh then runs with the
        // current statistic, which shows the next tier or rebinds to the next achievement.
        LocalListString<AchievementData, E_AchievementData>.instance.AddStep(model.templateID);
        LocalListString<AchievementData, E_AchievementData>.instance.SaveData();
        Refresh(model.achType, LocalString<StatisticsData, E_Statistic>.instance.GetData(model.achType));
    }

    public void BtnShowTip()
    {
        Debug.Log("点击了Tip");
    }

    public void BtnHideTip()
    {
        Debug.Log("隐藏Tip");
    }

    [ContextMenu("增加统计值")]
    public void KMDebug()
    {
        Debug.Log(" ---------KMDebug----------", gameObject);
        // Adds testAddCount to the statistic for this row's type, which in turn drives the normal
        // refresh path.
        LocalString<StatisticsData, E_Statistic>.instance.AddInt(model.achType, testAddCount);
    }

    public void KMEditor()
    {
        Debug.Log(" ---------KMEditor----------", gameObject);
    }
}
