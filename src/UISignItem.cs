/*
 * One day's cell in the sign-in panel. Refresh fills the icon, day label, count, taken and current
 * markers, and role quality badges, asking SignManager for the taken and current state.
 * UISignManager calls TakeAward after a successful sign-in; it grants the reward by ID range and
 * redraws the cell. Pressing and releasing shows and hides a description tip for non-role rewards,
 * and a click on a role reward opens the role window.
 */
using UnityEngine;
using UnityEngine.UI;

public class UISignItem : MonoBehaviour
{
    [SerializeField]
    Image itemIcon;
    [SerializeField]
    Text itemName;
    [SerializeField]
    Text itemNum;
    [SerializeField]
    GameObject taken;
    [SerializeField]
    GameObject curSelect;
    [SerializeField]
    GameObject goRoleQua;
    [SerializeField]
    Image imgQua1;
    [SerializeField]
    Image imgQua2;
    [SerializeField]
    Image imgQua3;
    [SerializeField]
    Image imgSelect;

    ModelActivity model;


    public void Show()
    {
        gameObject.SetActive(true);
    }
    public void Refresh(ModelActivity m)
    {
        model = m;
        if (imgSelect)
        {
            // Every refresh clears the highlight; UISignManager turns it back on through
            // SetToSelect, for the current day only.
            imgSelect.enabled = false;
        }
        if (m != null)
        {
            if (itemIcon != null)
            {
                itemIcon.sprite = m.GetSpr();
            }
            bool isTak = Singleton<SignManager>.instance.IsTaken(m);
            bool isCur = Singleton<SignManager>.instance.IsCurrent(m);
            if (taken != null)
            {
                taken.SetActive(isTak);
            }
            if (curSelect != null)
            {
                curSelect.SetActive(isCur);
            }
            if (itemNum)
            {
                itemNum.text = m.rewardNum.ToString();
            }
            if (itemName)
            {
                itemName.text = "第" + m.indexDay + "天";
            }
            if (m.IsRole())
            {
                //是角色
                if (goRoleQua)
                {
                    goRoleQua.SetActive(true);
                }
                // Quality badges are set only when the role is found. A quality outside 1–3 hides
                // all three.
                ModelRole rModel = ZenveRix.LocalString<RoleData, ED_Role>.instance.GetRole(m.rewardId);
                if (rModel != null)
                {
                    int qua = rModel.quality;
                    if (imgQua1)
                    {
                        imgQua1.enabled = qua == 1;
                    }
                    if (imgQua2)
                    {
                        imgQua2.enabled = qua == 2;
                    }
                    if (imgQua3)
                    {
                        imgQua3.enabled = qua == 3;
                    }

                }


            }
            else
            {
                if (goRoleQua)
                {
                    goRoleQua.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// 被管理器 选中成为为当前
    /// </summary>
    public void SetToSelect()
    {
        if (imgSelect)
        {
            imgSelect.enabled = true;
        }
    }
    /// <summary>
    /// 签到与领取
    /// </summary>
    public void TakeAward()
    {
        int id = model.rewardId;
        // IDs 100001–100003 drop currency from this cell's position. Other IDs below 110099 are
        // handled as roles, and IDs from 110099 up are handled as skills.
        if (id < 100004 && id > 100000)
        {
            //是货币
            DropCtrl.Draw(DropCtrl.GetDropType(id), new BasicValue(model.rewardNum)
                , model.rewardNum, transform.position);
        }
        else if (id < 110099)
        {
            //是角色
            ModelRole role = ZenveRix.LocalString<RoleData, ED_Role>
                .instance.GetRole(id);
            // Adds rewardNum copies of the role and saves role data at once.
            ZenveRix.LocalString<RoleData, ED_Role>
                .instance.AddRoleCount(role, model.rewardNum);
            ZenveRix.LocalString<RoleData, ED_Role>
                .instance.SaveData();
            if (UIBoxContentPanel.instance)
            {
                UIBoxContentPanel.instance
                    .Refresh(role, model.rewardNum);
            }
        }
        else
        {
            //是技能
            Singleton<SignManager>.instance.AddSkill(model);
            ToastManager.Show("获取签到奖励成功");
        }
        // Redraws so the taken marker reflects the new sign-in count.
        Refresh(model);

    }
    public void OnClick()
    {
        // Role rewards open the role window with its work and upgrade buttons hidden.
        if (model.IsRole())
        {

            UIRoleItem roleItem = UITopInfoCtrl.instance.ShowRoleWindow();
            ModelRole roleModel = ZenveRix.LocalString<RoleData, ED_Role>
                .instance.GetRole(model.rewardId);
            roleItem.ForceShow(roleModel);
            roleItem.HideWorkNUpgradeButton();
        }
    }
    public void OnDown()
    {
        // Role rewards use the click window instead of the tip. GetDesc returns an empty string
        // for unlisted IDs, which gives an empty tip.
        if (!model.IsRole())
        {
            string tip = model.GetDesc();
            UISignManager.instance.ShowTip(transform.position, tip);
        }
    }
    public void OnUp()
    {
        if (!model.IsRole())
        {
            UISignManager.instance.HideTip();
        }
    }
}
