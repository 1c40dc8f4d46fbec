/*
 * Builds and manages the PVP action card slots. Awake instantiates one UIPvpActionSlot under each
 * parent slot, so list index i is slot i, and either fills it with the stored action or locks it.
 * A slot's buttons set curModel and curSelectIndex first; the Btn methods then open the selection
 * or info window. SelectToPvp or RemoveCur write the choice through PVPPlayerManager and redraw
 * every slot. The static events report when the replace or info window opens.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ZenveRix;

/// <summary>
/// UIPvpActionCtrl.cs
/// PVP人物卡片控制类
/// UI NPC Action Controller
/// </summary>
public class UIPvpActionCtrl : MonoBehaviour {
	[SerializeField]
	private GameObject[] parentSlots;
	[SerializeField]
	private UIPvpActionSlot prbSlot;
	[SerializeField]
	private UIPvpSelectAction prbSelectActions;//选择动作面板
	[SerializeField]
	private UIRoleActionItem prbWindowInfo;//显示信息预制体

	public UIRoleActionItem prbItem;
	public static UIPvpActionCtrl instance;
	[ZenveRix.DisableEdit]
	[SerializeField]
	private int curSelectIndex;//当前选择角色
	[SerializeField]
	[ZenveRix.DisableEdit]
	List<UIPvpActionSlot> listSlot=new List<UIPvpActionSlot>();//当前操作的列表
	public ModelRoleDance curModel;

	public delegate void DelOnClick();
    public static DelOnClick eventOnReplace;//替换
    public static DelOnClick eventOnOpenInfo;//打开信息
	void Awake () {
		instance=this;
		for (int i = 0; i < parentSlots.Length; i++) {
			// Slots are named from 1, while Init and the data lookups use the zero-based index.
			UIPvpActionSlot uias=KMTools.AddChild<UIPvpActionSlot>(parentSlots[i],prbSlot,true,false);
			uias.name="ActionSlot_"+(i+1);
			uias.Init(i);

			// 如果未解锁则显示锁
			if(!Singleton<PVPPlayerManager>.instance.IsUnlockActionSlot(i)){
				uias.SetLock();
				uias.SetUnlockIndex(i);
					
				// 创建事件 如果升级则关闭
				PVPPlayerManager.eventOnLevel+=uias.EventCheckUnlock;
			}else{
				ModelRoleDance model=LocalString<PVPData,ED_PvpData>.instance.GetAction(i);
				uias.Refresh(model);
			}
			listSlot.Add(uias);
		}
	}

	void Start () {
	}

	void OnDestroy(){
		for (int i = 0; i < listSlot.Count; i++) {
			PVPPlayerManager.eventOnLevel-=listSlot[i].EventCheckUnlock;
		}
	}

	#region 按钮
	/// <summary>
	/// 按钮 替换
	/// </summary>
	public void BtnReplace(){
		EventBtnReplace();
	}

	void EventBtnReplace(){
		// 显示选择动作面板
		// 初始化角色
		UIPvpSelectAction uipsa= UITopInfoCtrl.instance.ShowWindowByPrb<UIPvpSelectAction>(prbSelectActions);
		uipsa.Refresh(curModel);

		// 事件替换动作
        if(eventOnReplace!=null){
            eventOnReplace();
        }
	}

	/// <summary>
	/// 按钮 详情
	/// </summary>
	public void BtnInfo(){
		// 显示角色信息
		UIRoleActionItem uira= UITopInfoCtrl.instance.ShowWindowByPrb<UIRoleActionItem>(prbWindowInfo);
		// This expects curModel to have been set by a slot's BtnAction.
		print("点击了Info "+curModel.Name);
		uira.gameObject.SetActive(true);
		uira.Refresh(curModel);
		uira.HideAllButtons();
	}

	/// <summary>
	/// 添加卡片
	/// </summary>
	/// <param name="index">添加第几张</param>
	public void BtnAddCard(int index){
		// 显示添加信息
		curSelectIndex=index;
		EventBtnReplace();
		
	}
	#endregion

	#region 实例刷新
	public void EventOnRefresh(){
		// 也只有刷新
		// 也可以去数据中查看角色
		for (int i = 0; i < listSlot.Count; i++) {
			UIPvpActionSlot uiSlot=listSlot[i];
			// 先看是否解锁 如果解锁，则设置
			if(!Singleton<PVPPlayerManager>.instance.IsUnlockActionSlot(i)){
				uiSlot.SetLock();
			}else{
				// 从本地数据库中选择ROLE
				ModelRoleDance model=LocalString<PVPData,ED_PvpData>.instance.GetAction(i);
				uiSlot.Refresh(model);
			}
		}

		UIPvpPanel.instance.BtnHideButtons();
	}

	public void SetIndex(int index){
		curSelectIndex=index;
	}


	/// <summary>
	/// 从右侧选择人物
	/// 如果点击中，则代表卡片被选择，并且已经淘汰
	/// </summary>
	public void SelectToPvp(ModelRoleDance m){
		// Writes m into the slot chosen earlier via SetIndex or BtnAddCard, then closes both
		// windows before redrawing.
		Singleton<PVPPlayerManager>.instance.ReplaceAction(m,curSelectIndex);
		UITopInfoCtrl.instance.HideWindwoByPrb(prbWindowInfo.gameObject);
		UITopInfoCtrl.instance.HideWindwoByPrb(prbSelectActions.gameObject);

		EventOnRefresh();
	}

	/// <summary>
	/// 打开信息
	/// </summary>
	/// <param name="m">ModelRole用于打开信息</param>
	public void OpenInfo(ModelRoleDance m){
		// 显示信息
		UIRoleActionItem uira= UITopInfoCtrl.instance.ShowWindowByPrb<UIRoleActionItem>(prbWindowInfo);
		if(uira){
			uira.gameObject.SetActive(true);
			uira.Refresh(m);
        	uira.SetToPvpButton();
		}

        if(eventOnOpenInfo!=null){
            eventOnOpenInfo();
        }
	}

    /// <summary>
    /// 移除当前
    /// </summary>
    public void RemoveCur(){
        // Null clears the slot, which then redraws as empty.
        Singleton<PVPPlayerManager>.instance.ReplaceAction(null,curSelectIndex);
        EventOnRefresh();
    }
    #endregion


    /// <summary>
    /// 用于新手引导 卡牌替换的Action
    /// </summary>
    public UIPvpSelectAction GuideSelAction(){
        return UITopInfoCtrl.instance.GetComByPrb<UIPvpSelectAction>(prbSelectActions);
    }

    /// <summary>
    /// 引导IDL
    /// </summary>
    public UIPvpActionSlot GuideSlot(){
        // Assumes at least one parent slot exists.
        return listSlot[0];
    }

    /// <summary>
    /// 引导信息界面
    /// </summary>
    public UIRoleActionItem GuideCurAction(){
        return UITopInfoCtrl.instance.GetComByPrb<UIRoleActionItem>(prbWindowInfo);
    }


	/// <summary>
	/// 当前第几个卡片替换
	/// </summary>
	public void PlayRoleCardAnim(int index){
		// index must be within the slot count; the animation only plays if that slot's card is
		// currently shown.
		listSlot[index].PlayRoleCardAnim();
	}

	public void KMDebug(){
		Debug.Log(" ---------KMDebug----------",gameObject);
	}
	public void KMEditor(){
		Debug.Log(" ---------KMEditor----------",gameObject);
	}
}
