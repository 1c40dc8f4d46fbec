/*
 * PVP level-up tip. Show refreshes the item from PVPPlayerManager's versus model, activates itself
 * and sets the static isShowing flag, which OnDisable clears. GetAward spawns drop effects for the
 * diamond and reborn rewards at their anchor transforms. The press handlers map a key to tip text
 * and place a tip bubble over the pressed object, and OnUpTip hides it.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITipPvpLvUpPanel : UITipPanel
{
    [SerializeField]
    UIVersusItem item;
    public Transform transGem;
    public Transform transReborn;
    [SerializeField]
    GameObject goTip;
    [SerializeField]
    Text txtTip;

	// Use this for initialization
	void Start ()
    {
	
	}

    public void Show()
    {
        ModelVersus model = Singleton<PVPPlayerManager>.instance.modelVersus;

        item.Refresh(model);

        gameObject.SetActive(true);
        isShowing = true;
    }

    void OnDisable()
    {
        isShowing = false;
    }

    public void GetAward()
    {
        ModelVersus model = Singleton<PVPPlayerManager>.instance.modelVersus;

        // Each reward is drawn only when positive. The amount is passed both as a BasicValue and
        // as a count.
        if (model.diamond > 0)
        {
            DropCtrl.Draw(DropType.Gem, new BasicValue(model.diamond), model.diamond, transGem.position);
        }
        if (model.reborn > 0)
        {
            DropCtrl.Draw(DropType.RebornToCurrent, new BasicValue(model.reborn), model.reborn, transReborn.position);
        }
    }

    #region 按钮提示
    public void OnDownGem(GameObject go)
    {
        OnDownTip(go, "gem");
    }
    public void OnDownReborn(GameObject go)
    {
        OnDownTip(go, "reborn");
    }
    public void OnDownAction(GameObject go)
    {
        OnDownTip(go, "action");
    }
    public void OnDownRebornSkill(GameObject go)
    {
        OnDownTip(go, "rebornSkill");
    }
    public void OnDownRole(GameObject go)
    {
        OnDownTip(go, "role");
    }
    /// <summary>
    /// 按钮按下
    /// </summary>
    public void OnDownTip(GameObject go, string text)
    {
        // A key not listed keeps its text unchanged, so a caller can pass its own wording.
        switch (text)
        {
            case "gem":
                text = "小红花";
                break;
            case "reborn":
                text = "融资币";
                break;
            case "action":
                text = "动作卡牌";
                break;
            case "rebornSkill":
                text = "此融资条目已解锁";
                break;
            case "role":
                text = "这个角色可以收集了";
                break;
        }
        if (goTip)
        {
            goTip.SetActive(true);
            goTip.transform.position = go.transform.position;
        }
        if (txtTip)
        {
            txtTip.text = text;
        }
    }

    public void OnUpTip()
    {
        if (goTip)
        {
            goTip.SetActive(false);
        }
    }
    #endregion

    /// <summary>
    /// Static, so it can be read without a reference to the panel and reflects the last Show or
    /// OnDisable.
    /// </summary>
    public static bool isShowing = false;
}
