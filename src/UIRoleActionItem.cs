/*
 * A Unity list item that shows one ModelRoleDance entry. Refresh fills in the icon, texts and CD
 * sprites, or switches to an empty placeholder when the model is null. The button handlers pass
 * the stored model to the PvP action controller or the record panel. During the SetActionToDance
 * guide stage, they use the first unlocked action instead. Other methods choose which action
 * button is visible, and the help object shows only while it is held down.
 */
using ZenveRix;
using UnityEngine;
using UnityEngine.UI;

public class UIRoleActionItem : MonoBehaviour
{
    [SerializeField]
    GameObject goParent;
    [SerializeField]
    GameObject goNull;

    [SerializeField]
    Image imgIcon;
    [SerializeField]
    Text txtName;
    [SerializeField]
    Text txtForm;
    [SerializeField]
    Text txtDesc;

    [SerializeField]
    Text txtSkillDesc01;
    [SerializeField]
    Text txtSkillDesc02;

    [SerializeField]
    Image imgCd01;
    [SerializeField]
    Image imgCd02;

    [SerializeField]
    GameObject goSelectPvp;
    [SerializeField]
    GameObject goPeiZi;
    [SerializeField]
    GameObject goWorkInfo;
    /// <summary>
    /// Set only by Refresh and read by the button handlers, so after Refresh(null) those handlers
    /// pass null on.
    /// </summary>
    ModelRoleDance model;
    // Use this for initialization
    void Start()
    {

    }

    public void Refresh(ModelRoleDance m)
    {
        model = m;
        if (m != null)
        {

            // The GameObject name follows the template, for example templateID 12 gives "item_12".
            name = "item_" + m.templateID;
            if ((bool)imgIcon){
                imgIcon.sprite = SpriteRes.GetActionIcon(m.Iconres);
            }
            KMUITools.SetText(txtName, m.Name);
            KMUITools.SetText(txtForm, m.strFrom);
            KMUITools.SetText(txtDesc, m.strDesc);
            KMUITools.SetText(txtSkillDesc01, m.skillDesc01);
            KMUITools.SetText(txtSkillDesc02, m.skillDesc02);
            if ((bool)goParent)
                goParent.SetActive(true);
            if ((bool)goNull)
                goNull.SetActive(false);

            if ((bool)goWorkInfo)
            {
                // 是否开启动作
                bool isUse = LocalString<PVPData, ED_PvpData>.instance.IsUseAction(m);
                // The work-info marker is visible only when the PVP data reports this action as in
                // use.
                goWorkInfo.SetActive(isUse);
            }

            if ((bool)imgCd01){
                imgCd01.sprite = SpriteRes.GetMusicCdIcon(m.CdRes);
            }
            if ((bool)imgCd02){
                imgCd02.sprite = SpriteRes.GetMusicCdIcon(m.DeCdRes);
            }
        }
        else
        {
            // With no model, the texts and sprites keep whatever they showed before; only the two
            // layout objects change visibility.
            name ="item_null";
            if ((bool)goParent)
                goParent.SetActive(false);
            if ((bool)goNull)
                goNull.SetActive(true);
        }
    }

    /// <summary>
    /// 按钮点击请求到 Pvp
    /// </summary>
    public void BtnToPvp()
    {
		// In this guide stage, the first unlocked action replaces the item's own model, whichever
		// item was tapped, so unlocks must hold at least one entry.
		if ( LocalInt<GuideData,ED_Guide>.instance.GetCurBaseStage() == ED_Guide.SetActionToDance)
		{
			ModelRoleDance model = LocalListInt<RoleActionData,ED_RoleAction>.instance.unlocks[0];
			Debug.Log("设置了当前Model "+model.Name);
			UIPvpActionCtrl.instance.SelectToPvp(model);
		}
		else
		{
			UIPvpActionCtrl.instance.SelectToPvp(model);
		}
        
    }

    /// <summary>
    /// 按钮点击请求到 Pvp
    /// </summary>
    public void BtnOpenInfoByPvp()
    {
        
		// Same guide substitution as BtnToPvp, but this handler also plays the button sound
		// afterwards in both branches.
		if ( LocalInt<GuideData,ED_Guide>.instance.GetCurBaseStage() == ED_Guide.SetActionToDance)
		{
			ModelRoleDance model = LocalListInt<RoleActionData,ED_RoleAction>.instance.unlocks[0];
			Debug.Log("设置了当前Model "+model.Name);
            UIPvpActionCtrl.instance.OpenInfo(model);
		}
		else
		{
            UIPvpActionCtrl.instance.OpenInfo(model);
		}
		BtnSound.PlayBtnRole();
    }
    /// <summary>
	/// 按钮配置
	/// </summary>
	public void BtnPeiZi()
	{ 
	}
    
    public void BtnOpenByRecordPanel()
    {
        UIPvpRecordPanel.instance.BtnOpenActionWin(model);
        BtnSound.PlayBtnRole();
    }

    /// <summary>
    /// Set to pvp 按钮
    /// </summary>
    public void SetToPvpButton()
    {
        // SetToPvpButton and SetToPZ show exactly one of the two buttons, while HideAllButtons
        // turns both off.
        if ((bool)goSelectPvp)
            goSelectPvp.SetActive(true);
        if ((bool)goPeiZi)
            goPeiZi.SetActive(false);
    }
    /// <summary>
    /// SetToPZ()
    /// </summary>
    public void SetToPZ()
    {
        if ((bool)goSelectPvp)
            goSelectPvp.SetActive(false);
        if ((bool)goPeiZi)
            goPeiZi.SetActive(true);
    }
    /// <summary>
    /// 关闭所有的按钮
    /// </summary>
    public void HideAllButtons()
    {
        if ((bool)goSelectPvp)
            goSelectPvp.SetActive(false);
        if ((bool)goPeiZi)
            goPeiZi.SetActive(false); 
    }


    /// <summary>
    /// 获取引导按钮
    /// </summary>
    /// <returns></returns>
    public GameObject GuideBtn(){
        // This is the same select-PvP object that the three button-mode methods toggle, so it may
        // currently be inactive.
        return goSelectPvp;
    }
    [SerializeField]
    GameObject goHelp;
    /// <summary>
    /// 显示帮助文件
    /// </summary>
    public void OnHelpDown()
    {
        // Paired with OnHelpUp, so the help object is visible only between press and release.
        if ((bool)goHelp)
            goHelp.SetActive(true);
    }
    public void OnHelpUp()
    {
        if ((bool)goHelp)
            goHelp.SetActive(false);
    }

    public void KMDebug()
    {
        Debug.Log(" ---------KMDebug----------",gameObject);
    }
    public void KMEditor()
    {
        Debug.Log(" ---------KMEditor----------",gameObject);
    }
}
