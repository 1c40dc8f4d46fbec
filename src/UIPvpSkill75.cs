/*
 * Shows one passive skill card while PVPPlayerManager reports it active. The add event shows and
 * fills the card, the remove event hides it, and time events update the remaining time. The help
 * tip stays visible only while it is pressed.
 */
using UnityEngine;
using ZenveRix;
using LeanCloud;

public class UIPvpSkill75 : MonoBehaviour
{
    [SerializeField]
    UISkillItem uiItem;
    [SerializeField]
    GameObject goTip;
    ModelPassiveSkill showSkill;

    void Start()
    {
        PVPPlayerManager.eventAddSkill += OnAddSkill;
        PVPPlayerManager.eventRemoveSkill += OnRemoveSkill;
        PVPPlayerManager.eventOnSkillTime += OnSkillTime;
    }

    void OnDestroy()
    {
        PVPPlayerManager.eventAddSkill -= OnAddSkill;
        PVPPlayerManager.eventRemoveSkill -= OnRemoveSkill;
        PVPPlayerManager.eventOnSkillTime -= OnSkillTime;
    }

    void OnAddSkill(ModelPassiveSkill m)
    {
        var win = uiItem;
        win.gameObject.SetActive(true);
        win.Refresh(m);
        // addValue is written as a percentage; for example, addValue 10 gives "…提升10%5分钟".
        string desc = "尬舞中每赢得一场比赛使总产能提升" + m.addValue + "%5分钟";
        win.SetDesc(desc);
    }

    void OnRemoveSkill(ModelPassiveSkill m)
    {
        uiItem.gameObject.SetActive(false);
    }

    void OnSkillTime(ModelPassiveSkill m, float cur, float sum)
    {
        uiItem.RefreshTimeToCurTime(cur);
    }

    public void OnPressDownHelp()
    {
        goTip.SetActive(true);
    }

    public void OnPressUpHelp()
    {
        goTip.SetActive(false);
    }

    #region 测试
    /// <summary>
    /// Editor-only context menu entry that asks PVPPlayerManager to add the test skill.
    /// </summary>
    [ContextMenu("测试加入技能")]
    void TestAddSkill()
    {
        Singleton<PVPPlayerManager>.instance.TestAddSkill75();
    }
    #endregion
}
