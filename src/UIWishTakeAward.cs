/*
 * Popup that resolves a wish. ShowAward rolls for success against the model's rewardRare, shows
 * the role or money cell, and sets a success or failure title. BtnTakeAward pays out and calls
 * UIWishCtrl.TakeFinished to clear the wish. The static Show goes through the instance set in
 * Awake and does nothing if none exists.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UIWishTakeAward : MonoBehaviour
{
    static UIWishTakeAward instance;
    [SerializeField] Text txtTitle;
    [SerializeField] GameObject goParent;
    [SerializeField] UIWishItem itemMoney;
    [SerializeField] UIWishItem itemRole;
    [SerializeField] GameObject goAnWei;

    bool isRare;
    ModelActivityWish model;
    ModelRole role;
    bool canClick;
    void Awake()
    {
        instance = this;
    }
    void Start()
    {

    }

    void Update()
    {

    }

    public void ShowAward(ModelActivityWish m)
    {
        model = m;
        goAnWei.SetActive(false);
        // The roll happens on every ShowAward call, so each opening draws a fresh outcome.
        isRare = KMTools.OddsByFloat(m.rewardRare);
        // The role cell appears only for a successful role wish. A failed role wish shows the
        // money cell.
        if (m.IsRole() && isRare)
        {
            itemRole.gameObject.SetActive(true);
            itemRole.Refresh(m);
            itemMoney.gameObject.SetActive(false);
        }
        else
        {
            itemMoney.gameObject.SetActive(true);
            itemMoney.Refresh(m);
            itemRole.gameObject.SetActive(false);
        }

        txtTitle.text = isRare ? "许愿成功" : "许愿失败";

        SetToAward();
        goParent.SetActive(true);
        // Clicks stay blocked until SetToClick(true) is called, so BtnTakeAward returns early
        // before then.
        canClick = false;
    }

    public void SetToAward()
    {
        if (!isRare)
        {
            goAnWei.SetActive(true);
        }
        else if (model.IsRole())
        {
            List<ModelRole> ls = ZenveRix.LocalString<RoleData, ED_Role>.instance.GetRoles(model.rewardId);
            // Random.Range with ints excludes the upper bound, so any index from 0 to Count-1 can
            // be picked. The list needs at least one role.
            role = ls[UnityEngine.Random.Range(0, ls.Count)];
            itemRole.SetRoleIcon(role);
        }

    }

    public void SetToClick(bool isC)
    {
        canClick = isC;
    }

    public void BtnTakeAward()
    {
        if(!canClick) { return ; }

        if (!isRare)
        {
            // A failed wish still drops a consolation of 2 gems.
            DropCtrl.Draw(DropType.Gem, new BasicValue(2), 2, goParent.transform.position);
        }
        else if (model != null)
        {
            if (model.IsRole())
            {
                ZenveRix.LocalString<RoleData, ED_Role>.instance.AddRoleCount(role, model.rewardNum);
                ZenveRix.LocalString<RoleData, ED_Role>.instance.SaveData();
            }
            else
            {
                DropType drop = DropType.RebornToCurrent;
                // Non-role rewards drop as RebornToCurrent, except rewardId 100002, which drops
                // gems.
                if (model.rewardId == 100002)
                {
                    drop = DropType.Gem;
                }

                DropCtrl.Draw(drop, new BasicValue(model.rewardNum), model.rewardNum, goParent.transform.position);
            }

        }

        // The panel's wish is cleared whether the roll succeeded or failed, and then the popup
        // hides.
        if (UIWishCtrl.instance)
        {
            UIWishCtrl.instance.TakeFinished();

        }
        goParent.SetActive(false);
    }

    public static void Show(ModelActivityWish m)
    {
        if (instance)
        {
            instance.ShowAward(m);
        }
    }

    public void KMDebug()
    {
        Debug.Log(" ---------KMDebug----------", this.gameObject);
    }
    public void KMEditor()
    {

        Debug.Log(" ---------KMEditor----------", this.gameObject);
    }
}
