/*
 * Builds the wish panel. On Start it creates one UIWishItem for each wish model in the static
 * table, using the role prefab for role models. It shows the current wish in a separate slot and
 * switches between the set-wish and take buttons from WishManager state. An item click, routed
 * here through the static instance, previews that item as the current pick while no wish is set.
 * BtnSetWish commits the pick. BtnTakeWish opens UIWishTakeAward, which calls TakeFinished back to
 * clear the wish.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class UIWishCtrl : MonoBehaviour
{
    [SerializeField] GameObject parentCurItem;
    UIWishItem curWishItem;
    ModelActivityWish curModel;

    [SerializeField] GameObject perent01;
    [SerializeField] GameObject parent02;
    [SerializeField] UIWishItem prbMoneyItem;
    [SerializeField] UIWishItem prbRoleItem;

    [SerializeField] Button btnTake;
    [SerializeField] Text txtTake;
    [SerializeField] Button btnSetWish;
    [SerializeField] Text txtSetWish;

    bool isInit = false;
    /// <summary>
    /// Set in Awake, so the panel that woke last replaces any earlier one. UIWishItem and
    /// UIWishTakeAward reach the panel through this field.
    /// </summary>
    public static UIWishCtrl instance;
    void Awake()
    {
        instance = this;
    }
    void Start()
    {
        // Unity runs the first OnEnable before Start, while this flag is still false, so that call
        // does nothing. Later enables only refresh the list Start built.
        isInit = true;
        List<ModelActivityWish> all = StaticJson<StaticActivityWish>.Instance().listModel;
        for (int i = 0; i < all.Count; i++)
        {
            GameObject parent = perent01;
            // Indices 0 to 2 go under perent01 and index 3 onward under parent02. For example, six
            // models split three and three.
            if (i > 2) { parent = parent02; }
            UIWishItem prb = prbMoneyItem;
            if (all[i].IsRole())
            {
                prb = prbRoleItem;
            }
            var item = KMTools.AddChild<UIWishItem>(parent, prb);
            item.Refresh(all[i]);
        }

        ModelActivityWish cur = Singleton<WishManager>.instance.curWish;
        if (cur != null)
        {
            RefreshCurItem(cur);
        }

        RefreshButtons();
        // WishManager.Check sets this flag when a stored wish outlived its claim day. The tip is
        // raised only here, at Start.
        if (Singleton<WishManager>.instance.isTipWishOutTime)
        {
            UITipManager.instance.ShowOneButton("许愿失败", "上次许愿未能前来，所以奖励失效了，这次要按时喔！", "确定");
        }
    }

    void OnEnable()
    {
        if (isInit)
        {
            // Check runs before curWish is read, so an expired wish is dropped before the panel
            // redraws.
            Singleton<WishManager>.instance.Check();
            ModelActivityWish cur = Singleton<WishManager>.instance.curWish;
            RefreshCurItem(cur);
            RefreshButtons();
        }
    }

    void RefreshButtons()
    {
        if (Singleton<WishManager>.instance.curWish != null)
        {
            btnSetWish.gameObject.SetActive(false);
            btnTake.gameObject.SetActive(true);
            // Take is shown active only inside the claim window. Outside it, the label asks the
            // player to come back tomorrow.
            bool isOk = Singleton<WishManager>.instance.IsGetWishTime();
            KMUITools.SetButtonColor(btnTake, isOk);
            if (txtTake)
            {
                txtTake.text = isOk ? "领取" : "明日领取";
            }
        }
        else
        {
            btnTake.gameObject.SetActive(false);
            // curModel can be a previewed pick that is not yet committed. The label therefore
            // reads 许愿 as soon as something is selected.
            txtSetWish.text = curModel == null ? "未许愿" : "许愿";
            btnSetWish.gameObject.SetActive(true);
        }
    }

    void RefreshCurItem(ModelActivityWish m)
    {
        // Rebuilds the slot only when the model changes. Passing null destroys the old item and
        // leaves the slot empty. DestroyImmediate removes the old item within this frame rather
        // than at the end of it.
        if (curModel != m)
        {
            if (curWishItem)
            {
                DestroyImmediate(curWishItem.gameObject);
            }
            curModel = m;
            if (m == null)
            {
                return;
            }
            UIWishItem prb = prbMoneyItem;
            if (m.IsRole())
            {
                prb = prbRoleItem;
            }
            curWishItem = KMTools.AddChild<UIWishItem>(parentCurItem, prb);
            curWishItem.Refresh(m);
            // The copy in the current slot is for display only: clicks are off and the highlight
            // is cleared.
            curWishItem.SetClickEnable(false);
            curWishItem.SetToSelect(false);
            txtSetWish.text = curModel == null ? "未许愿" : "许愿";
        }
    }

    UIWishItem selItem;
    public void OnClickItem(UIWishItem item)
    {
        if (selItem)
        {
            selItem.SetToSelect(false);
        }

        selItem = item;
        if (selItem)
        {
            selItem.SetToSelect(true);
        }

        ModelActivityWish m = item.model;
        // The highlight moves either way. The pick becomes the current model only while no wish is
        // committed; otherwise a toast asks the player to claim first.
        if (Singleton<WishManager>.instance.CanWish())
        {
            RefreshCurItem(m);
            RefreshButtons();
        }
        else if (Singleton<WishManager>.instance.curWish != null)
        {
            ToastManager.Show("领取了当前许愿物品后才能再次许愿");
        }
    }

    public void BtnTakeWish()
    {
        if (Singleton<WishManager>.instance.IsGetWishTime())
        {
            UIWishTakeAward.Show(curModel);
        }
        else
        {
            ToastManager.Show("今日已许过愿望，记得明日前来领取！");
        }
        BtnSound.PlayBtnClick();
    }

    public void TakeFinished()
    {
        Singleton<WishManager>.instance.TakeWish();
        RefreshCurItem(null);
        RefreshButtons();
    }

    public void BtnSetWish()
    {
        // curModel is set only by a click while CanWish is true, so it holds the previewed pick.
        // SetWish persists it and stamps the current time.
        if (curModel != null)
        {
            ToastManager.Show("许愿成功，记得明日前来领取哦！");
            Singleton<WishManager>.instance.SetWish(curModel);
            RefreshButtons();
            ZenveRix.SoundManager.PlaySound("Role_LevelUp", this.transform.position);
        }
        else
        {
            ToastManager.Show("请选择想要实现的奖励");
            BtnSound.PlayBtnClick();
        }
    }

    public void KMDebug()
    {
        Debug.Log(" ---------KMDebug----------", this.gameObject);
        UIWishTakeAward.Show(curModel);
    }
    public void KMEditor()
    {
        // Writes yesterday's time, as ticks, into the stored wish time. This moves the claim
        // window one day earlier.
        ZenveRix.LocalString<WishData, ED_Wish>.instance.SetData(ED_Wish.Time, TimeManager.nowTime.AddDays(-1).Ticks.ToString());
        Debug.Log(" ---------KMEditor----------", this.gameObject);
    }

}
