/*
 * Draws one mail, either as an inbox row or as a detail window: title, text, a not-claimed mark,
 * pooled money and role reward icons under grdParent, and either a claim or a delete button.
 * BtnGetAward claims through MailManager.OpenMail and, only on success, grants roles, plays money
 * drops, opens any shop box and redraws the inbox. BtnDelMail deletes the mail and closes the
 * window through UITopInfoCtrl. Claiming needs Refresh to have run first, because the drops start
 * at the positions of the curMoney icons.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using ZenveRix;

public class UIMailInfo : MonoBehaviour
{
    [SerializeField]
    Text txtTitle;
    [SerializeField]
    Text txtDesc;
    [SerializeField]
    UIRoleItem prbRole;
    [SerializeField]
    UIMoneyItem prbMoney;
    [SerializeField]
    GameObject grdParent;

    [SerializeField]
    Image imgNoGet;
    [SerializeField]
    GameObject btnDel;
    [SerializeField]
    GameObject btnGet;

    // List
    List<UIRoleItem> curRoles = new List<UIRoleItem>();
    List<UIMoneyItem> curMoney = new List<UIMoneyItem>();

    /// <summary>
    /// The mail last passed to Refresh; all the buttons act on it.
    /// </summary>
    MailInfo mail;

    void Start()
    {

    }

    public void Refresh(MailInfo mailInfo)
    {
        mail = mailInfo;

        if (txtTitle)
        {
            txtTitle.text = mailInfo.title;
        }
        if (txtDesc)
        {
            txtDesc.text = mailInfo.desc;
        }

        if (imgNoGet)
        {
            imgNoGet.enabled = !mail.isGet;
        }

        if (grdParent)
        {
            int count = mailInfo.dictMoney.Count;
            // Skipped only when there is nothing to show and no pooled icons to hide; with pooled
            // icons it still runs so that leftover icons get hidden.
            if ((count > 0 && prbMoney) || curMoney.Count > 0)
            {
                List<SpriteRes.ResType> resTypes = new List<SpriteRes.ResType>(mailInfo.dictMoney.Keys);
                List<int> resValues = new List<int>(mailInfo.dictMoney.Values);
                // i is the loop bound, the larger of reward count and pool size; 2 rewards and 3
                // pooled icons show icons 0 and 1 and hide icon 2.
                for (int i = Mathf.Max(count, curMoney.Count), index = 0; index < i; index++)
                {
                    UIMoneyItem temp = GetMoneyItem(index);
                    if (index < count)
                    {
                        string num = resValues[index].ToString();
                        // Gold shows mail.GoldValue instead of the raw number stored in dictMoney.
                        if (resTypes[index] == SpriteRes.ResType.Gold)
                        {
                            num = mail.GoldValue.ToString();
                        }
                        temp.Refresh(resTypes[index], num);
                        // Puts money icons at the first sibling positions in dictionary order,
                        // ahead of the role icons that share grdParent.
                        temp.transform.SetSiblingIndex(index);
                        temp.gameObject.SetActive(true);
                    }
                    else
                    {
                        temp.gameObject.SetActive(false);
                    }
                }
            }

            count = mailInfo.dictRoles.Count;
            if ((count > 0 && prbRole) || curRoles.Count > 0)
            {
                List<ModelRole> roles = new List<ModelRole>(mailInfo.dictRoles.Keys);
                List<int> setNum = new List<int>(mailInfo.dictRoles.Values);
                for (int i = Mathf.Max(count, curRoles.Count), index = 0; index < i; index++)
                {
                    UIRoleItem temp = GetRoleItem(index);
                    if (index < count)
                    {
                        temp.ForceShow(roles[index]);
                        temp.SetTakeCount(setNum[index], false);
                        temp.gameObject.SetActive(true);
                    }
                    else
                    {
                        temp.gameObject.SetActive(false);
                    }
                }
            }
        }

        if (btnGet)
        {
            // hasAward decides which of the two buttons shows, and exactly one of them does.
            btnGet.SetActive(mail.hasAward);
        }
        if (btnDel)
        {
            btnDel.SetActive(!mail.hasAward);
        }
    }

    /// <summary>
    /// Grows the pool one icon per recursion until the index exists, as GetUIMail does.
    /// </summary>
    UIMoneyItem GetMoneyItem(int index)
    {
        if (index < curMoney.Count)
        {
            return curMoney[index];
        }
        UIMoneyItem newMoney = KMTools.AddChild<UIMoneyItem>(grdParent, prbMoney);
        curMoney.Add(newMoney);
        return GetMoneyItem(index);
    }

    UIRoleItem GetRoleItem(int index)
    {
        if (index < curRoles.Count)
        {
            return curRoles[index];
        }
        UIRoleItem newRole = KMTools.AddChild<UIRoleItem>(grdParent, prbRole);
        curRoles.Add(newRole);
        return GetRoleItem(index);
    }

    #region 点击事件

    public void BtnGetAward()
    {
        if (mail == null) return;

        // OpenMail marks the mail claimed and saves before anything is granted; a false result for
        // a null, claimed or deleted mail grants nothing.
        if (MailManager.instance.OpenMail(mail))
        {
            //添加英雄
            if (mail.dictRoles.Count > 0)
            {
                List<ModelRole> roles = new List<ModelRole>(mail.dictRoles.Keys);
                List<int> setNum = new List<int>(mail.dictRoles.Values);

                // Adds each role's count from dictRoles, then saves RoleData once.
                for (int i = 0; i < roles.Count; i++)
                {
                    LocalString<RoleData, ED_Role>.instance.AddRoleCount(roles[i], setNum[i]);
                }
                LocalString<RoleData, ED_Role>.instance.SaveData();
            }

            // 发奖
            if (mail.dictMoney.Count > 0)
            {
                List<SpriteRes.ResType> resTypes = new List<SpriteRes.ResType>(mail.dictMoney.Keys);
                List<int> setNum = new List<int>(mail.dictMoney.Values);

                // curMoney[i] is the drop origin for entry i of dictMoney, matching the layout
                // Refresh built from the same unchanged dictionary. Gold draws mail.GoldValue with
                // 30, while gem and reborn use their stored amount.
                for (int i = 0; i < resTypes.Count; i++)
                {
                    if (resTypes[i] == SpriteRes.ResType.Gold)
                    {
                        DropCtrl.Draw(DropType.Gold, mail.GoldValue, 30, curMoney[i].transform.position, true, 90f, false);
                    }
                    else if (resTypes[i] == SpriteRes.ResType.Gem)
                    {
                        DropCtrl.Draw(DropType.Gem, new BasicValue(setNum[i]), setNum[i], curMoney[i].transform.position, true, 60f, false);
                    }
                    else if (resTypes[i] == SpriteRes.ResType.Reborn)
                    {
                        DropCtrl.Draw(DropType.RebornToCurrent, new BasicValue(setNum[i]), setNum[i], curMoney[i].transform.position, true, 60f, false);
                    }
                }
            }

            // 发礼包
            if (mail.modelShopBox != null)
            {
                ShopManager.instance.OpenShopBox(mail.modelShopBox, true);
                UIBoxContentPanel.instance.Refresh(mail.modelShopBox, false);
            }

            //刷新列表
            UIMailCtrl.instance.Refresh();
        }
    }

    public void BtnOpenMail()
    {
        if (UIMailCtrl.instance)
        {
            UIMailCtrl.instance.OpenMailDetails(mail);
        }
    }

    public void BtnDelMail()
    {
        MailManager.instance.DelMail(mail);
        // Redraws this view with the new state before the list refresh and close.
        Refresh(mail);

        //刷新：
        UIMailCtrl.instance.Refresh();

        CloseInfo();
    }

    void CloseInfo()
    {
        UITopInfoCtrl.instance.HideWindow(gameObject);
    }

    #endregion




    [ContextMenu("测试发送邮件")]
    void TestMail()
    {
        // Editor context menu entry. It builds a MailInfo from fixed text and a reward string and
        // shows it in this view without adding it to MailData.
        MailInfo temp = new MailInfo(string.Empty);
        temp.InitContent("TestMail", "this is a test mail", "100001:100,100002:100,110001:20");
        Refresh(temp);
    }
}
