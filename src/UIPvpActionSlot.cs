/*
 * Displays one PVP action slot in one of three states: a card for an action, an empty placeholder,
 * or a lock. The card is created once under goAction from the controller's prbItem and reused on
 * later refreshes. Its buttons copy this slot's model and index into UIPvpActionCtrl before the
 * controller acts on them.
 */
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Purchasing;
using ZenveRix;
using System;

/// <summary>
/// UIPvpActionSlot.cs
/// PVP人物角色信息
/// UI PVP People's Action Slot
/// </summary>
public class UIPvpActionSlot : MonoBehaviour {
	private UIRoleActionItem uiAction;
	[SerializeField]
	private GameObject goAction;
	[SerializeField]
	private GameObject goNoAction;
	[SerializeField]
	private GameObject goLock;

	[SerializeField]
	[ZenveRix.DisableEdit]
	private int curIndex;
	private ModelRoleDance curModel;

	private Animator animRoleCard{
		get{
			// 如果没有这个并且卡牌正在显示
			if(mAnim==null && uiAction && uiAction.gameObject.activeSelf){
				mAnim=uiAction.GetComponent<Animator>();
			}
			return mAnim;
		}
	}
	private Animator mAnim;

	void Start () {
	}

	/// <summary>
	/// 初始化
	/// </summary>
	public void Init(int index){
		curIndex=index;
	}

	/// <summary>
	/// 刷新卡片
	/// </summary>
	/// <param name="model">角色</param>
	public void Refresh(ModelRoleDance model){
		curModel=model;
		// A null model shows the empty placeholder and hides the lock.
		bool isNoAction=model==null;
		goAction.SetActive(!isNoAction);
		goNoAction.SetActive(isNoAction);
		if(goLock){
			goLock.SetActive(false);
		}

		// 根据角色找到信息
		if(!isNoAction){
			if(uiAction==null){
				uiAction=KMTools.AddChild<UIRoleActionItem>(goAction,UIPvpActionCtrl.instance.prbItem,true,false);
			}
			uiAction.Refresh(model);
		}
	}

	/// <summary>
	/// 设置锁定
	/// </summary>
	public void SetLock(string text=""){
		if(goAction){
			goAction.SetActive(false);
		}if(goNoAction){
			goNoAction.SetActive(false);
		}if(goLock){
			goLock.SetActive(true);
		}
	}

	/// <summary>
	/// 设置解锁编号
	/// </summary>
	int unlockIndex;
	public void SetUnlockIndex(int index){
		unlockIndex=index;
	}

	/// <summary>
	/// 检测解锁
	/// </summary>
	public void	EventCheckUnlock(int l){
		// Runs on each level-up; once unlocked, the slot shows as empty, not the stored action,
		// until the controller refreshes it.
		if(Singleton<PVPPlayerManager>.instance.IsUnlockActionSlot(unlockIndex)){
			Refresh(null);
		}
	}

	/// <summary>
	/// 按钮 添加
	/// </summary>
	public void BtnAdd(){
		// BtnAdd goes on to BtnAddCard, so the selection window opens at once, while BtnAction
		// only shows the panel buttons.
		UIPvpActionCtrl.instance.curModel=curModel;
		UIPvpActionCtrl.instance.SetIndex(curIndex);
		UIPvpActionCtrl.instance.BtnAddCard(curIndex);
	}

	/// <summary>
	/// 按钮 操作
	/// </summary>
	public void BtnAction(){
		// 跳转到动作界面
		UIPvpPanel.instance.isActionCard=true;
		UIPvpActionCtrl.instance.curModel=curModel;
		UIPvpActionCtrl.instance.SetIndex(curIndex);
		UIPvpPanel.instance.SetButtons(transform);

		// 音效
		BtnSound.PlayBtnClick();
	}

	/// <summary>
	/// 获得当前角色
	/// </summary>
	public ModelRoleDance GetModel(){
		return curModel;
	}

	/// <summary>
	/// 播放角色卡牌动画
	/// </summary>
	public void PlayRoleCardAnim(){
		if(animRoleCard){
			// Layer -1 plays the first state with this name, and time 0 restarts it from the
			// beginning.
			animRoleCard.Play("RoleCard@PvP",-1,0);
		}
	}

	public void KMDebug(){
		Debug.Log(" ---------KMDebug----------",gameObject);
	}
	public void KMEditor(){
		Debug.Log(" ---------KMEditor----------",gameObject);
	}
}
