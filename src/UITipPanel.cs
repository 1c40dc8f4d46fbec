/*
 * Base for every tip panel. Its setters write the title, content, icon, value and button labels.
 * The two button handlers forward to UITipManager.instance, where the stored callbacks run.
 * Subclasses override the handlers to add a sound or replace the close step, and may override
 * GetIconPos and GetRightButton.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITipPanel : MonoBehaviour
{
    [SerializeField]
    protected Text txtTitle;
	[SerializeField]
    protected Text txtContent;
    [SerializeField]
    protected GameObject parentIconValue;
    [SerializeField]
    protected Image imgIcon;
    [SerializeField]
    protected Text txtValue;
	[SerializeField]
    protected Text txtLeftBtn;
	[SerializeField]
    protected Text txtRightBtn;

	void Start()
    {

	}

    #region 面板开放出来的方法
    public void SetText(string title, string content, string left, string right)
    {
        SetTitle(title);
        SetContent(content);
        SetButtonText(left, right);
    }
    public void SetTitle(string txt)
    {
        KMUITools.SetText(txtTitle, txt);
    }
    public void SetContent(string txt)
    {
        KMUITools.SetText(txtContent, txt);
    }
    /// <summary>
    /// Virtual so a panel can fill extra widgets too; the icon is skipped when no image is
    /// assigned.
    /// </summary>
    public virtual void SetIconAndValue(Sprite spr, string txt)
    {
        if (imgIcon)
        {
            imgIcon.sprite = spr;
        }
        KMUITools.SetText(txtValue, txt);
    }
    public void SetButtonText(string left, string right)
    {
        KMUITools.SetText(txtLeftBtn, left);
        KMUITools.SetText(txtRightBtn, right);
    }
    #endregion

    #region 按钮点击 需求打开书写（在中间层处理共有逻辑，其他子类在此基础上书写）
    /// <summary>
    /// Both handlers depend on UITipManager.instance having been set in its Awake.
    /// </summary>
    public virtual void BtnLeft()
    {
        UITipManager.instance.BtnLeft();
    }
	public virtual void BtnRight()
    {
        UITipManager.instance.BtnRight();
    }
    #endregion

    public virtual Vector3 GetIconPos()
    {
        return imgIcon.transform.position;
    }

    /// <summary>
    /// Assumes the right-button label sits directly under its button object.
    /// </summary>
    public virtual GameObject GetRightButton()
    {
        return txtRightBtn.transform.parent.gameObject;
    }

    #region 测试
    public void KMDebug()
    {
        Debug.Log(" ---------KMDebug----------", gameObject);
    }
    public void KMEditor()
    {
        Debug.Log(" ---------KMEditor----------", gameObject);
    }
    #endregion
}
