/*
 * Single entry point for modal tips. Each Show method stores a left and a right callback, fills
 * one child panel and opens it through ShowPanel. ShowPanel activates only that panel, pops up
 * this object and sets HasPanel. Panel buttons call BtnLeft or BtnRight here, which hide the popup
 * and run the stored callback. Only one pair of callbacks is held, so showing another tip replaces
 * the previous pair.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITipManager : MonoBehaviour
{
    //提示框委托
    public delegate void DelButton();
    //委托接收变量
    private DelButton eventOnLeft = null;
    private DelButton eventOnRight = null;
    //子面板集合
    [SerializeField]
    UITipPanel pnlNormal; //基本
    [SerializeField]
    UITipPanel pnlOneButton; //单按钮
    [SerializeField]
    UITipAngelPanel pnlAngelTwoSkills; //双技能
    [SerializeField]
    UITipRebornPanel pnlRebornTip; //重生提醒
    [SerializeField]
    UITipGiftPanel pnlGift;      //礼包
    [SerializeField]
    UITipPvpLvUpPanel pnlPvpLvUp;   //pvp升级
    [SerializeField]
    UITipPvpNoSta pnlPvpNoSta;      //pvp没有体力了
    [SerializeField]
    UITipShopItemPanel pnlShopBox;  //商城礼包
    [SerializeField]
    UITipBuyGold pnlBuyGold;    //出售金豆
    [SerializeField]
    UITipTwoButtonPanel pnlTwoButton;  //两个按钮的通用面板
    [SerializeField]
    UITipPanel[] allPanels ;
    /// <summary>
    /// Set in Awake; panels reach the manager through this field.
    /// </summary>
    public static UITipManager instance;

    /// <summary>
    /// Static flag: set true by ShowPanel and cleared by BtnLeft, BtnRight and BtnClose.
    /// </summary>
    public static bool HasPanel { get; private set; }

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Runs after Awake has registered the instance, so the manager exists while staying hidden
    /// until a Show method pops it up.
    /// </summary>
    void Start()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Panels are compared by reference, so a panel missing from allPanels would leave every child
    /// inactive.
    /// </summary>
    private void ShowPanel(UITipPanel pnl)
    {
        for (int i = 0; i < allPanels.Length;i++)
        {
            allPanels[i].gameObject.SetActive(allPanels[i] == pnl);
        }
        UIPopWindow.Show(this.gameObject);
        HasPanel = true;
    }

    #region 显示提供给外部的方法
    /// <summary>
    /// 显示1按钮的普通提示框 -- 确认按钮
    /// </summary>
    /// <param name="title">标题</param>
    /// <param name="content">内容</param>
    /// <param name="left">左按钮文字</param>
    public void ShowOneButton(string title, string content, string left)
    {
        eventOnLeft = null;
        eventOnRight = null;
        // The right label is empty because this layout has one button. Both callbacks are cleared,
        // so closing only hides the popup.
        pnlOneButton.SetText(title, content, left, string.Empty);
        ShowPanel(pnlOneButton);
    }

    /// <summary>
    /// 显示2按钮的普通提示框
    /// 使用默认标题内容即可
    /// </summary>
    /// <param name="onRight">继续战斗</param>
    /// <param name="onLeft">返回大厅</param>
    /// <param name="title">富贵别重生</param>
    /// <param name="content">大佬，富贵别重生，富贵饶人不饶己，重生之后回首已是百年身</param>
    public void ShowTwoButton(DelButton onRight, DelButton onLeft ,string title = "", string content = "")
    {
        eventOnLeft = onLeft;
        eventOnRight = onRight;
        // An empty title or content keeps the text already on the panel, which is how the default
        // wording gets used.
        if (title != string.Empty)
        {
            pnlTwoButton.SetTitle(title);
        }
        if (content != string.Empty)
        {
            pnlTwoButton.SetContent(content);
        }
        ShowPanel(pnlTwoButton);
    }

    public void ShowAngelDropMoney(string title, string content, SpriteRes.ResType tp, string value, string left, string right, DelButton eLeft, DelButton eRight)
    {
        eventOnLeft = eLeft;
        eventOnRight = eRight;
        // GetIconPos later reads the icon position from this same pnlNormal.
        pnlNormal.SetText(title, content, left, right);
        pnlNormal.SetIconAndValue(SpriteRes.GetUI(tp), value);
        ShowPanel(pnlNormal);
    }

    public void ShowAngelSkill(ModelPassiveSkillAngel item1,ModelPassiveSkillAngel item2,DelButton cancel,DelButton clickSkill)
    {
        eventOnLeft = cancel;
        eventOnRight = clickSkill;
        pnlAngelTwoSkills.Refresh(item1, item2);
        ShowPanel(pnlAngelTwoSkills);
    }
    public void ShowAngelSkill(ModelPassiveSkillAngel item, DelButton cancel, DelButton clickSkill)
    {
        eventOnLeft = cancel;
        eventOnRight = clickSkill;
        pnlAngelTwoSkills.Refresh(item);
        ShowPanel(pnlAngelTwoSkills);
    }

    public void ShowRebornTip(string c1, string value, string skill1, string c2, DelButton callBack, string skill3)
    {
        eventOnLeft = null;
        eventOnRight = callBack;
        pnlRebornTip.SetRebornPanel(c1, value, skill1, c2, skill3);
        ShowPanel(pnlRebornTip);
    }

    public void ShowGift(ModelShopPackage model, DelButton callBack)
    {
        eventOnLeft = callBack;
        eventOnRight = null;
        pnlGift.RefreshInfo(model);
        ShowPanel(pnlGift);
    }

    [ContextMenu("显示PVP升级")]
    public void ShowPvpLevelUp()
    {
        eventOnLeft = null;
        eventOnRight = null;

        pnlPvpLvUp.Show();
        ShowPanel(pnlPvpLvUp);
    }

    public void ShowPvpNoSta(DelButton callBack)
    {
        eventOnLeft = null;
        eventOnRight = callBack;

        // The content is written after the panel has been activated.
        ShowPanel(pnlPvpNoSta);
        pnlPvpNoSta.Refresh();
    }

    public void ShowShopBoxItem(ModelShopBoxContent m, DelButton callBack)
    {
        eventOnLeft = callBack;
        eventOnRight = null;

        pnlShopBox.Refresh(m);
        ShowPanel(pnlShopBox);
    }

    public void ShowBuyGold(ModelShop m, DelButton callBack)
    {
        eventOnLeft = callBack;
        eventOnRight = null;

        // The cost goes to the left-button label and the gold value to the value label.
        pnlBuyGold.Show(m.GetCost().ToString(), m.GoldValue.ToString());
        ShowPanel(pnlBuyGold);
    }
    #endregion

    #region 面板子类共有的逻辑：按钮点击互调
    /// <summary>
    /// Hides first, then runs the callback, then clears HasPanel. The callback stays stored until a
    /// Show method overwrites it.
    /// </summary>
    public virtual void BtnLeft()
    {
        UIPopWindow.Hide(this.gameObject);
        if (eventOnLeft != null)
        {
            eventOnLeft();
        }
        HasPanel = false;
    }
    public virtual void BtnRight()
    {
        UIPopWindow.Hide(this.gameObject);
        if (eventOnRight != null)
        {
            eventOnRight();
        }
        HasPanel = false;
    }

    /// <summary>
    /// 关掉
    /// </summary>
    public void BtnClose()
    {
        // Closes without running either callback.
        UIPopWindow.Hide(gameObject);
        BtnSound.PlayBtnCancel();
        HasPanel = false;
    }
    #endregion

    public Vector3 GetIconPos()
    {
        return pnlNormal.GetIconPos();
    }

    /// <summary>
    /// The reborn tip's right button is taken as the parent of its label.
    /// </summary>
    public GameObject GetRebornBtn()
    {
        return pnlRebornTip.GetRightButton();
    }
    #region 测试
    public void KMDebug()
    {
        Debug.Log(" ---------KMDebug----------HasPanel :" + HasPanel, gameObject);
    }
    public void KMEditor()
    {
        Debug.Log(" ---------KMEditor----------", gameObject);
    }
    #endregion
}
