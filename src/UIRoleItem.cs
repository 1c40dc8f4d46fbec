/*
 * A Unity UI card that shows one ModelRole: name, quality badges, charm, skill text, level,
 * card-count progress, stamina pips, work status and whether it can be upgraded. Its buttons route
 * the role to floor, PVP, record and share panels. Refresh(m) is the main entry: it sets the null,
 * lock and owned visuals, assigns the model through the property setter, then runs RefreshOldInfo
 * or RefreshNewInfo. Both of those end in the parameterless RefreshInfo, which fills every field.
 * Most serialized references are null-checked before use, so a prefab can leave them empty.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using ZenveRix;
public class UIRoleItem : MonoBehaviour {

	#region 提取赋值
	[SerializeField]
	private GameObject goNull;
	[SerializeField]
	private GameObject goModelParent;
	[SerializeField]
	private GameObject goUnlock;
	[SerializeField]
	private GameObject goHasRole;
	[SerializeField]
	private UIRoleGrayCtrl grayCtrl;
	[SerializeField]
	private GameObject goLock;
	[SerializeField]
	private GameObject goUnlockDesc;
	[SerializeField]
	private Text txtUnlockDesc;
	[SerializeField]
	private Image imgIcon;
	[SerializeField]
	private Text txtName;
	[SerializeField]
	private Text txtName02;


	[SerializeField]
	private string strTxtLevelHead = "Lv:";
	[SerializeField]
	private Text txtDesc;
	[SerializeField]
	private Text txtSex;
	[SerializeField]
	private Text txtDescQua;
	[SerializeField]
	private Text txtAddFloorByQua;
	[SerializeField]
	private Image imgHighQua;
	[SerializeField]
	private Image imgGoodQua;
	[SerializeField]
	private Image imgNormalQua;

	[SerializeField]
	private Image imgHighQua2;
	[SerializeField]
	private Image imgGoodQua2;
	[SerializeField]
	private Image imgNormalQua2;


	[SerializeField]
	private Image imgHighQua3;
	[SerializeField]
	private Image imgGoodQua3;
	[SerializeField]
	private Image imgNormalQua3;


	[SerializeField]
	private GameObject goHighQua;
	[SerializeField]
	private GameObject goGoodQua;
	[SerializeField]
	private Text txtCurAtk;
	[SerializeField]
	private Text txtDescInterest;
	[SerializeField]
	private Text txtDescSkill;
	[SerializeField]
	private Text txtLevel;
	[SerializeField]
	private Slider sldRoleCount;
	[SerializeField]
	private Text txtRoleCount;
	[SerializeField]
	private Button btnUpgrade;
	[SerializeField]
	private Text txtUpgradeCost;
	[SerializeField]
	private Text txtUpgradeAddCha;
	[SerializeField]
	private Text txtUpgradeAddSkillValue;
	[SerializeField]
	private GameObject goCanUpgrade;
	[SerializeField]
	private GameObject goCanUpgrade02;
	[SerializeField]
	private GameObject goCanUpgrade03;

	[SerializeField]
	private GameObject parentWork;
	[SerializeField]
	private Text txtWorkTime;
	[SerializeField]
	private Text txtWorkInfo;
	[SerializeField]
	private Text txtTakeCount;

	[SerializeField]
	private UIFloorItem uiFloor;

	[SerializeField]
	private UIRoleJoinItem uiJoinItem;

	[SerializeField]
	private GameObject goRoleHelp;

	[SerializeField]
	private Image imgSelected;

	/// <summary>
	/// Cleared by the model setter and set by RefreshInfo, so animRole.Init runs once for each
	/// model assigned, not on every repaint.
	/// </summary>
	private bool isInitAnimRole;
	[SerializeField]
	private Anim_RoleCtrl animRole;

	[SerializeField]
	private UIRoleListByBuildCtrl pnlRoleListByBuildCtrl;

	/// <summary>
	/// When true, the setter attaches this card to the model's eventOnRefresh so model changes
	/// repaint it. autoShowByUnlockBuild chooses ShowForUnlockBuild over Show as that handler.
	/// </summary>
	[SerializeField]
	private bool autoRefresh;
	[SerializeField]
	private bool autoShowByUnlockBuild;

	[SerializeField]
	private GameObject goAtPvp;
	[SerializeField]
	private Image imageNewRole;

	//体能
	[SerializeField]
	private GameObject parentStas;
	/// <summary>
	/// RefreshInfo indexes imgSta with the same index as goSta for every pip below MaxSta, so
	/// imgSta needs an entry at each of those indexes.
	/// </summary>
	[SerializeField]
	private GameObject[] goSta;
	[SerializeField]
	private Image[] imgSta;
	[SerializeField]
	private Text txtStaTime;


	[SerializeField]
	private GameObject myRoleAndUnlock;
	#endregion

	private ModelRole mModel;
	public ModelRole model {
		get {
			return mModel;
		}
		// Only acts on a real change. Handlers are removed from the old model using the same flags
		// that chose them when attached, so autoRefresh and autoShowByUnlockBuild must not change
		// while a model is set. The stamina text is cleared because its countdown belonged to the
		// old model.
		private set {
			if (mModel != value) {
				if (txtStaTime) {
					txtStaTime.text = string.Empty;
				}
				if (mModel != null) {
					if (autoRefresh) {
						if (autoShowByUnlockBuild) {
							mModel.eventOnRefresh -= ShowForUnlockBuild;
						} else {
							mModel.eventOnRefresh -= Show;
						}
					}
					if (!mModel.IsEnemy) {
						mModel.eventOnStaminaTime -= RefreshStaminaTime;
					}
				}
				mModel = value;
				isInitAnimRole = false;
				if (mModel != null) {
					if (autoRefresh) {
						if (autoShowByUnlockBuild) {
							mModel.eventOnRefresh += ShowForUnlockBuild;
						} else {
							mModel.eventOnRefresh += Show;
						}
					}

					if (!mModel.IsEnemy) {
						mModel.eventOnStaminaTime += RefreshStaminaTime;
					}
				}
			}
		}
	}

	void Start() {

	}

	/// <summary>
	/// Removes the refresh handler so a model that outlives this card does not call into a
	/// destroyed component.
	/// </summary>
	void OnDestroy() {
		if (autoRefresh) {
			if (mModel != null) {
				if (autoShowByUnlockBuild) {
					mModel.eventOnRefresh -= ShowForUnlockBuild;
				} else {
					mModel.eventOnRefresh -= Show;
				}
			}
		}
	}

	/// <summary>
	/// Takes a ModelRole so it matches eventOnRefresh and can be attached directly as a handler.
	/// </summary>
	public void Show(ModelRole m) {
		Refresh(m);
	}

	public void ShowForUnlockBuild(ModelRole m) {
		Refresh(m, true);
	}

	/// <summary>
	/// Assigns the model and fills the fields directly. It skips Refresh's null, lock and owned
	/// toggles, so the role's details are written whatever its unlock state.
	/// </summary>
	public void ForceShow(ModelRole m) {
		model = m;
		if (m != null) {
			RefreshInfo();
		}
	}

	public void Refresh() {
		Refresh(model);
	}

	/// <summary>
	/// A null role shows the goNull placeholder and returns before the model is assigned, so the
	/// previous model stays set. isRefreshByUnlockBuild decides whether the detail panel opens on
	/// ownership (HasRole) or on unlock state (IsUnlock).
	/// </summary>
	private void Refresh(ModelRole m, bool isRefreshByUnlockBuild = false) {
		if (m == null) {
			if (goNull) {
				goNull.SetActive(true);
			}
			if (goModelParent) {
				goModelParent.SetActive(false);
			}
			gameObject.name = "Role_Null";
			return;
		}
		bool unlock = m.IsUnlock();
		//未解锁提示
		if (goUnlockDesc) {
			goUnlockDesc.SetActive(!unlock);
		}
		if (txtUnlockDesc) {
			if (!unlock) {
				txtUnlockDesc.text = m.GetUnlockMain();
			} else {
				txtUnlockDesc.text = string.Empty;
			}
		}
		//未获取角色卡时显示
		if (goHasRole) {
			goHasRole.SetActive(m.hasRole);
		}
		if (grayCtrl) {
			if (m.hasRole) {
				grayCtrl.SetToPre();
			} else {
				grayCtrl.SetToGray();
			}
		}
		if (goNull) {
			goNull.SetActive(false);
		}
		if (goModelParent) {
			goModelParent.SetActive(true);
		}
		// Assigned after the lock visuals are set, which moves event subscriptions to m. The
		// object is renamed from the template id, for example "Role_12".
		model = m;
		gameObject.name = "Role_" + m.templateID;
		if (!isRefreshByUnlockBuild) {
			RefreshOldInfo();
		} else {
			RefreshNewInfo();
		}

		//刷新是否可升级 红点
		if (imageNewRole) {
			imageNewRole.enabled = LocalInt<RedPointData, ED_RedPoint>.instance.HasRolePoint(m);
		}
	}

	/// <summary>
	/// Unowned roles always show the new-role marker. Owned ones follow the stored red-point state.
	/// model must already be set.
	/// </summary>
	public void RefreshNewRoleByBox() {
		if (model.HasRole()) {
			if (imageNewRole) {
				imageNewRole.enabled = LocalInt<RedPointData, ED_RedPoint>.instance.HasRolePoint(model);
			}
		} else {
			if (imageNewRole) {
				imageNewRole.enabled = true;
			}
		}
	}

	private void RefreshOldInfo() {
		ModelRole m = model;
		RefreshInfo(m.HasRole());
	}

	/// <summary>
	/// An unlocked but unowned role shows its details but has no work or upgrade buttons.
	/// </summary>
	private void RefreshNewInfo() {
		ModelRole m = model;
		RefreshInfo(m.IsUnlock());
		if (!m.HasRole()) {
			HideWorkNUpgradeButton();
		}
	}

	/// <summary>
	/// Enemies always show the unlocked panel and never get action buttons. For the player's roles,
	/// unlockActive picks the lock panel or the full details. When locked, the detail fields keep
	/// whatever they last showed.
	/// </summary>
	private void RefreshInfo(bool unlockActive) {
		ModelRole m = model;
		if (m.IsEnemy) {

			if (goLock) {
				goLock.SetActive(false);
			}
			if (goUnlock) {
				goUnlock.SetActive(true);
			}
			RefreshInfo();
			HideWorkNUpgradeButton();
		} else {
			if (unlockActive) {
				//解锁
				if (goLock) {
					goLock.SetActive(false);
				}
				if (goUnlock) {
					goUnlock.SetActive(true);
				}
				RefreshInfo();
			} else {
				//未解锁
				if (goLock) {
					goLock.SetActive(true);
				}
				if (goUnlock) {
					goUnlock.SetActive(false);
				}
			}
		}
	}

	private void RefreshInfo() {
		ModelRole m = model;
		if (imgIcon) {
			imgIcon.sprite = m.sprIcon;
		}
		KMUITools.SetText(txtName, m.roleName);
		KMUITools.SetText(txtName02, m.roleName);
		KMUITools.SetText(txtDesc, m.Info);
		KMUITools.SetText(txtSex, m.SexDesc);
		KMUITools.SetText(txtDescQua, m.DescQuality);
		// Quality 1, 2 and 3 select the high, good and normal badge in each of the three image
		// sets. Any other value hides every badge.
		if (imgHighQua) {
			imgHighQua.enabled = m.quality == 1;
		}
		if (imgGoodQua) {
			imgGoodQua.enabled = m.quality == 2;
		}
		if (imgNormalQua) {
			imgNormalQua.enabled = m.quality == 3;
		}
		if (imgHighQua2) {
			imgHighQua2.enabled = m.quality == 1;
		}
		if (imgGoodQua2) {
			imgGoodQua2.enabled = m.quality == 2;
		}
		if (imgNormalQua2) {
			imgNormalQua2.enabled = m.quality == 3;
		}
		if (imgHighQua3) {
			imgHighQua3.enabled = m.quality == 1;
		}
		if (imgGoodQua3) {
			imgGoodQua3.enabled = m.quality == 2;
		}
		if (imgNormalQua3) {
			imgNormalQua3.enabled = m.quality == 3;
		}
		if (goHighQua) {
			goHighQua.SetActive(m.quality == 1);
		}
		if (goGoodQua) {
			goGoodQua.SetActive(m.quality == 2);
		}

		KMUITools.SetText(txtCurAtk, m.curCharm.ToString());
		KMUITools.SetText(txtDescInterest, m.InterestDesc);
		// Computed once here. It drives the quality percent text, the skill text with its upgrade
		// addition and the upgrade markers below.
		bool isUpgrade = Singleton<RoleManager>.instance.CanUpgradeRole(m);
		if (txtAddFloorByQua) {
			txtAddFloorByQua.text = m.GetPercentForQua(isUpgrade);
		}
		string descSkill = isUpgrade ? m.modelLvskill.GetDescAndAddUpgradeValue() : m.modelLvskill.GetDesc();
		KMUITools.SetText(txtDescSkill, descSkill);
		if (txtLevel) {
			// Unowned player roles show level 0, for example "Lv:0" with the default head.
			if (m.IsEnemy == false && m.hasRole == false) {
				txtLevel.text = strTxtLevelHead + 0;
			} else {
				txtLevel.text = strTxtLevelHead + m.level;
			}
		}

		//任职
		if (uiJoinItem) {
			uiJoinItem.Refresh(m.modelJoin);
		}

		// A role counts as working only when it is assigned to an unlocked floor. Enemies never
		// do.
		bool isWorking = m.modelFloor != null && m.modelFloor.IsUnlock() && m.IsEnemy == false;
		if (parentWork) {
			parentWork.SetActive(isWorking);
		}

		//升级信息
		if (m.IsEnemy) {
			if (sldRoleCount) {
				sldRoleCount.gameObject.SetActive(false);
			}
			HideWorkNUpgradeButton();
		} else {
			int count = m.count;
			int need = m.modelLvup.needCount;
			if (sldRoleCount) {
				// Float division gives the fill ratio, for example count 3 and need 10 give 0.3.
				sldRoleCount.value = count * 1.0f / need;
				sldRoleCount.gameObject.SetActive(true);
			}
			KMUITools.SetText(txtRoleCount, count + "/" + need);
		}

		if (isWorking) {
			//任职信息
			KMUITools.SetText(txtWorkInfo, "【" + m.modelFloor.modelRes.Name + "】\n工作中");
		}

		if (isUpgrade) {
			KMUITools.SetText(txtUpgradeAddCha, "+" + m.modelLvdmg.GetCharmAdd());
			if (goCanUpgrade) {
				goCanUpgrade.SetActive(true);
			}
			if (goCanUpgrade02) {
				goCanUpgrade02.SetActive(true);
			}
			if (goCanUpgrade03) {
				goCanUpgrade03.SetActive(true);
			}

			KMUITools.SetText(txtUpgradeAddSkillValue, m.modelLvskill.GetValueAdd());

			if (btnUpgrade) {
				KMUITools.SetButtonColor(btnUpgrade, true);
			}
		} else {
			HideUpgradeInfo();
			if (btnUpgrade) {
				KMUITools.SetButtonColor(btnUpgrade, false);
			}
		}

		// Runs after the count display above so that at max level it overwrites that display with
		// a full slider and "Max".
		if (m.IsMaxLevel()) {
			KMUITools.SetText(txtUpgradeCost, m.modelLvup.GetMaxLvText());
			if (sldRoleCount) {
				sldRoleCount.value = 1f;
			}
			KMUITools.SetText(txtRoleCount, "Max");
		} else {
			KMUITools.SetText(txtUpgradeCost, m.modelLvup.GetCostStr());
		}

		//体力
		for (int i = 0; i < goSta.Length; i++) {
			if (m.MaxSta > i) {
				goSta[i].SetActive(true);
				imgSta[i].enabled = m.stamina > i;
			} else {
				goSta[i].SetActive(false);
			}
		}

		// The preview model is built once per role shown on this card, so refreshing the same role
		// does not re-init it.
		if (!isInitAnimRole) {
			isInitAnimRole = true;
			//假人
			RefreshAnimRole(m);
		}

		if (goAtPvp) {
			bool has = LocalString<PVPData, ED_PvpData>.instance.HasRole(m);
			goAtPvp.SetActive(has);
		}

		if (myRoleAndUnlock) {
			myRoleAndUnlock.SetActive(!m.IsEnemy && m.hasRole);
		}
	}

	/// <summary>
	/// t of 0 means stamina is full. Otherwise the remaining seconds are StaRecoverTime minus the
	/// whole part of t. With a recover time of 300 and t of 175.6, 125 seconds remain, shown as
	/// 2分5秒. Zero parts are omitted, and hours are not shown.
	/// </summary>
	private void RefreshStaminaTime(double t) {
		if (txtStaTime) {
			if (t == 0) {
				//全部体力
				txtStaTime.text = string.Empty;
			} else {
				int time = ModelRole.StaRecoverTime - (int)t;
				TimeSpan ts = new TimeSpan(0, 0, time);
				string info = "体能恢复";
				if (ts.Minutes > 0) {
					info += ts.Minutes + "分";
				}
				if (ts.Seconds > 0) {
					info += ts.Seconds + "秒";
				}
				txtStaTime.text = info;
			}
		}
	}


	private void RefreshAnimRole(ModelRole m) {
		if (animRole) {
			animRole.Init(m);
		}
	}

	public void SetSelectImage(bool isSelected) {
		if (imgSelected) {
			imgSelected.enabled = isSelected;
		}
	}

	[SerializeField]
	private GameObject goWorkByButton;
	[DisableEdit]
	public UIFloorSelectRole pnlFloorSelectRole;

	/// <summary>
	/// The work button appears only when the floor's current role is not this card's role.
	/// </summary>
	public void SetWorkText(ModelFloor m) {
		if (goWorkByButton) {
			if (m.modelRole != model) {
				goWorkByButton.SetActive(true);
			} else {
				goWorkByButton.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Previews the count after receiving count more cards. With false or no model, only the "+N"
	/// label changes. Because addition runs left to right, model.count 4 plus count 3 becomes 7
	/// before concatenation, giving "7/10" and slider 0.7 when need is 10.
	/// </summary>
	public void SetTakeCount(int count, bool ShowCountByNoGet) {
		KMUITools.SetText(txtTakeCount, "+" + count);
		if (model == null || !ShowCountByNoGet) {
			return;
		}
		if (model.IsMaxLevel()) {
			if (txtRoleCount) {
				txtRoleCount.text = "Max";
			}
			if (sldRoleCount) {
				sldRoleCount.value = 1f;
			}
		} else {
			int need = model.modelLvup.needCount;
			if (txtRoleCount) {
				txtRoleCount.text = model.count + count + "/" + need;
			}
			if (sldRoleCount) {
				sldRoleCount.value = (model.count + count) * 1.0f / need;
			}
		}
	}

	public void BtnWindowByFloor() {
		if (uiFloor) {
			uiFloor.BtnRoleInfo(model);
		}
	}


	public void BtnShowHelp() {
		if (goRoleHelp) {
			goRoleHelp.SetActive(true);
		}
	}

	public void BtnHideHelp() {
		if (goRoleHelp) {
			goRoleHelp.SetActive(false);
		}
	}

	/// <summary>
	/// On success it repaints this card and the shared role list. On failure it only plays the
	/// click sound.
	/// </summary>
	public void BtnUpgrade() {
		if (Singleton<RoleManager>.instance.UpgradeRole(model)) {
			Refresh();
			if (UIRoleListByBuildCtrl.instance) {
				UIRoleListByBuildCtrl.instance.Refresh();
			}
		} else {
			BtnSound.PlayBtnClick();
		}
	}

	/// <summary>
	/// Set on the first click during the SetRoleToDance guide stage so later taps in that stage
	/// return early.
	/// </summary>
	private bool isClick;

	/// <summary>
	/// Hides the popup holding this card before handing the role to the floor panel.
	/// </summary>
	public void BtnSelectByUIFloorSelectRole() {
		UIPopWindow.Hide(gameObject);
		if (pnlFloorSelectRole) {
			pnlFloorSelectRole.SetRoleToWork(model);
			BtnSound.PlayBtnClick();
		}
	}

	public void BtnRoleItemByUIFloorSelectRole() {
		if (model == null) {
			return;
		}
		if (pnlFloorSelectRole) {
			pnlFloorSelectRole.BtnOpenSelectItem(model);
			ZenveRix.SoundManager.PlaySound("Role_Config", transform.position);
			SetRedPoint();
		}
	}

	/// <summary>
	/// Opens the shared role window in force-show mode with its action buttons hidden, as a
	/// view-only display.
	/// </summary>
	public void BtnForceShow() {
		if (model == null) {
			return;
		}

		UIRoleItem obj = UITopInfoCtrl.instance.ShowRoleWindow();
		obj.ForceShow(model);
		obj.HideWorkNUpgradeButton();
	}

	/// <summary>
	/// Passing gameObject as the log context lets the console entry highlight this object.
	/// </summary>
	public void KMDebug() {
		Debug.Log(" ---------KMDebug----------", gameObject);
	}

	public void KMEditor() {
		Debug.Log(" ---------KMEditor----------", gameObject);
	}

	/// <summary>
	/// Clears the marker and stores 0 only when the marker was showing, so the stored state is not
	/// rewritten on every click.
	/// </summary>
	private void SetRedPoint() {
		if (imageNewRole && imageNewRole.enabled) {
			imageNewRole.enabled = false;
			LocalInt<RedPointData, ED_RedPoint>.instance.SetRolePoint(model, 0);
		}
	}

	public void BtnRoleItemByPnlRoleListByBuildCtrl() {
		if (model == null) {
			return;
		}
		if (!model.IsUnlock()) {
			//未解锁
			ToastManager.Show(model.GetUnlockText());
			return;
		}
		if (pnlRoleListByBuildCtrl) {
			pnlRoleListByBuildCtrl.BtnOpenRoleWindow(model);
			ZenveRix.SoundManager.PlaySound("Role_Config", transform.position);
			SetRedPoint();
		}
	}

	/// <summary>
	/// During the SetRoleToDance guide stage, this card's own model is replaced by the guide's
	/// chosen role, so the tutorial opens that role whichever card was tapped.
	/// </summary>
	public void BtnRoleByPvpPanel() {
		//指导玩家
		if (LocalInt<GuideData, ED_Guide>.instance.GetCurBaseStage() == ED_Guide.SetRoleToDance) {
			if (isClick) {
				return;
			}
			//对已知道编队的Role 进行选择
			isClick = true;
			model = UIPvpPanel.instance.GuideSelectRole().GuideRole().model;
			UIPvpPanel.instance.BtnOpenDanceInfo(UIPvpPanel.instance.GuideSelectRole().GuideRole().model);
		} else {
			//正常逻辑
			UIPvpPanel.instance.BtnOpenDanceInfo(model);
		}


		ZenveRix.SoundManager.PlaySound("Role_Config", transform.position);
		SetRedPoint();
	}
	[SerializeField]
	private Button btnToWork;
	[SerializeField]
	private Button btnToPvp;



	/// <summary>
	/// In the guide stage this card's model is ignored and the guide's role is assigned. Otherwise
	/// nothing happens for a missing or locked role.
	/// </summary>
	public void BtnToPvp() {
		//指导玩家
		if (LocalInt<GuideData, ED_Guide>.instance.GetCurBaseStage() == ED_Guide.SetRoleToDance) {
			//获取有效的Role 对其进行队伍分配
			UIPvpPanel.instance.BtnRoleToPvp(UIPvpPanel.instance.GuideSelectRole().GuideRole().model);
		} else {
			//正常逻辑
			if (model == null) {
				return;
			}
			if (!model.IsUnlock()) {
				return;
			}
			UIPvpPanel.instance.BtnRoleToPvp(model);
			BtnSound.PlayBtnClick();
		}
	}

	public void BtnOpenByRecordPanel() {
		UIPvpRecordPanel.instance.BtnOpenRoleWin(model);
		ZenveRix.SoundManager.PlaySound("Role_Config", transform.position);
	}

	/// <summary>
	/// The three Set*Button methods each leave exactly one of the work, upgrade and PVP buttons
	/// visible.
	/// </summary>
	public void SetToWorkButton() {
		if (btnToWork) {
			btnToWork.gameObject.SetActive(true);
		}
		if (btnUpgrade) {
			btnUpgrade.gameObject.SetActive(false);
		}
		if (btnToPvp) {
			btnToPvp.gameObject.SetActive(false);
		}
	}

	public void SetUpgradeButton() {
		if (btnToWork) {
			btnToWork.gameObject.SetActive(false);
		}
		if (btnUpgrade) {
			btnUpgrade.gameObject.SetActive(true);
		}
		if (btnToPvp) {
			btnToPvp.gameObject.SetActive(false);
		}
	}

	public void SetToPvpButton() {
		if (btnToWork) {
			btnToWork.gameObject.SetActive(false);
		}
		if (btnUpgrade) {
			btnUpgrade.gameObject.SetActive(false);
		}
		if (btnToPvp) {
			btnToPvp.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Besides hiding all three buttons and the upgrade markers, it restores the plain skill
	/// description, undoing the upgrade preview RefreshInfo may have written.
	/// </summary>
	public void HideWorkNUpgradeButton() {
		if (btnToWork) {
			btnToWork.gameObject.SetActive(false);
		}
		if (btnUpgrade) {
			btnUpgrade.gameObject.SetActive(false);
		}
		if (btnToPvp) {
			btnToPvp.gameObject.SetActive(false);
		}
		if (goCanUpgrade) {
			goCanUpgrade.SetActive(false);
		}
		if (goCanUpgrade02) {
			goCanUpgrade02.SetActive(false);
		}
		if (goCanUpgrade03) {
			goCanUpgrade03.SetActive(false);
		}
		if (model != null) {
			KMUITools.SetText(txtDescSkill, model.modelLvskill.GetDesc());
		}
	}

	public void BtnShare() {
		UIShareCtrl ctrl = UITopInfoCtrl.instance.ShowShareCtrl();
		ctrl.Refresh(model);
	}

	public void BtnFacePainting() {
		ToastManager.Show("系统尚未开启，敬请期待");
	}

	/// <summary>
	/// Like HideWorkNUpgradeButton, but it leaves the buttons visible and also clears the charm and
	/// skill addition texts.
	/// </summary>
	public void HideUpgradeInfo() {
		KMUITools.SetText(txtUpgradeAddCha, string.Empty);
		KMUITools.SetText(txtUpgradeAddSkillValue, string.Empty);
		if (goCanUpgrade) {
			goCanUpgrade.SetActive(false);
		}
		if (goCanUpgrade02) {
			goCanUpgrade02.SetActive(false);
		}
		if (goCanUpgrade03) {
			goCanUpgrade03.SetActive(false);
		}
		if (model != null) {
			KMUITools.SetText(txtDescSkill, model.modelLvskill.GetDesc());
		}
	}

	public Transform GuideToWorkButton() {
		return btnToWork.transform;
	}

	public Button GuideToPvpButton() {
		return btnToPvp;
	}
}
