/*
 * Holds one mission slot at runtime. It either loads the slot from MissionData or rolls a new
 * mission, and reads the target for its star level from ModelMission. Progress is kept as an int
 * count or as a BasicValue, depending on mission type. Event handlers feed AddCount or
 * AddBasicValue. These save progress through MissionManager, recompute the percent and display
 * strings, run CheckFinish, then push the state through eventOnRefresh. Assigning id also points
 * modelData at that template, so mType and InitTarget depend on id being set first. Init
 * unregisters the old mission's events before resetting and registers the new ones afterwards.
 */
using UnityEngine;
using ZenveRix;
using System;

/// <summary>
/// 每个单元的任务信息
/// </summary>
[System.Serializable]
public class MissionItem{

	//是否已经完成
	bool mIsFinished = false;
	//当前我完成的任务或者值(用于UIMission界面刷新)
	public int curCount{ get; private set; }
	/// <summary>
	/// Progress for the BasicValue mission types listed in IsBasicValue; curCount is used for all
	/// other types.
	/// </summary>
	public BasicValue curValue{ get; private set; }
	//需要完成的任务或值(用于UIMission界面刷新)
	public int targetCount{ get; private set;}
	public BasicValue targetValue{ get; private set;}

	/******************************/
	int mId;
	public int id{
		get{ 
			return mId;
		}
		private set{ 
			mId = value;
			if (mId != 0) {
				// An id of 0 marks an empty slot and leaves the model on whatever template it
				// already had.
				modelData.SetTemplateID (value);
			}
		}
	}//任务的ID
	public int star{ get; private set; }//任务星级
	public int random01{ get; private set; }//如果需要显示，显示第一个参数
	public int random02{ get; private set; }//如果需要显示，显示第二个参数
    /***********************************************************/
	ModelMission mModelData;
	public ModelMission modelData {
		get{
			if (mModelData == null) {
				// Created lazily on first use, so the id setter can call SetTemplateID on it at
				// any time.
				mModelData = new ModelMission ();
			}
			return mModelData;
		}
	}
	/// <summary>
	/// 任务类型
	/// </summary>
	/// <value>The m type.</value>
	public MissionType mType{
		get{ 
			// Cast from the template's "watchtype" column, so it reflects the last non-zero id
			// assigned.
			return (MissionType)modelData.GetMissionType ();
		}
	}

	/// <summary>
	/// 这个任务是否已经完成
	/// </summary>
	/// <value><c>true</c> if this instance is mission finish; otherwise, <c>false</c>.</value>
	public bool isFinished{ 
		get{ 
			return mIsFinished;
		}
		private set{ 
			mIsFinished = value;
			// Only true notifies MissionManager; Load writes mIsFinished directly, so resetting it
			// there triggers no notification.
			if (value) {
				//任务达成，设置菜单，但是没有存进本地，返回界面后保存
				MissionManager.instance.SetFinished(this);
			}
		} 
	}


	/******************************/
	/// <summary>
	/// 描述渲染串
	/// </summary>
	/// <value>The string desc.</value>
	public string strCur{ get; private set;}
	public string strMax{ get; private set;}
	public string strDesc{ get; private set;}
	public float percent{ get; private set;}

	/// <summary>
	/// 读档
	/// </summary>
	/// <param name="index">Index.</param>
	public void Load(int index){
		// Goes through the id setter so the template is set before mType and InitTarget are used.
		id = MissionData.instance.GetMissionId (index);
		if (id != 0) {
			int star;
			int count;
			int random01;
			int random02;
			BasicValue eatCount;
			MissionData.instance.OutMissionData (index, out star, out count, out random01, out random02, out eatCount);
			this.star = star;
			this.curCount=count;
			this.random01 = random01;
			this.random02 = random02;
			this.curValue = eatCount;
			mIsFinished = false;
			InitTarget ();
			//判断是否是基本加成的任务
			bool isBasicValue = mType == MissionType.CollectGold;
			if (isBasicValue) {
				// Adding zero only recomputes percent, strings and finish state from the loaded
				// progress, and saves it again.
				AddBasicValue (new BasicValue (0));
			} else {
				AddCount (0);
			}
			//读取事件
			MissionManager.instance.LoginEvent(this);
		} else {
			// An empty slot asks MissionManager to supply a new mission for this item.
			MissionManager.instance.GetNewMission (this);
		}
	}

	public void Init(int id,int starCount=0){
		if (this.id != 0) {
			// The old mission's listeners are removed before the reset, while this.id still names
			// the old mission.
			MissionManager.instance.LogoutEvent (this);
		}
		//这里重制count和去掉事件，很重要,
		//如果用了删除的方法去修改，内存泄漏
		curCount = 0;
		curValue = new BasicValue (0);
		random01 = 0;
		random02 = 0;
		// Setting false through the property does not notify MissionManager.
		isFinished = false;
		this.id = id;
		if (id != 0) {
			bool isCollectGold = false;
			int[] rwcIndex;
			switch (mType) {
			case MissionType.CollectGold:
				// CollectGold keeps the current level number in random01; InitTarget multiplies
				// the boss drop by it.
				random01 = LevelData.GetLevelNum ();
				isCollectGold = true;
				break;
			case MissionType.GetIncomeByWheel:
				random01 = StaticPassiveSkillWheel.Instance ().GetRandomId ();
				break;
			//抽宝箱
			case MissionType.OpenBoxById:
				rwcIndex = new int[3]{ 1, 2, 3 };
				// Random.Range with int bounds excludes the maximum, so the index is 0 to 2 and
				// random01 is 1, 2 or 3.
				random01 = rwcIndex [UnityEngine.Random.Range (0, rwcIndex.Length)];
				break;
			}
			if (starCount == 0) {
				// Int Random.Range(1, 4) yields a star of 1 to 3.
				star = UnityEngine.Random.Range (1, 4);
			} else {
				star = starCount;
			}
			InitTarget ();
            //如果是获取新角色，做个例外处理，如果剩下的无解，就重新随机一个任务
			if (mType == MissionType.GetNewRole) {
                RoleData rd=RoleData.instance;
                int restRole = rd.allRoles.Count - rd.hasRoles.Count;
                // For example, with 10 roles in total and 8 owned, restRole is 2, so a target of 3
                // rolls another mission id. The recursive Init saves that mission, and the return
                // skips the save below.
                if (targetCount > restRole) {
                    Init(MissionManager.instance.GetRangeId());
                    return;
                }
            }
			if (isCollectGold) {
				
				AddBasicValue (new BasicValue (0));
			} else {
				AddCount (0);
			}
			//初始化并监听事件
			MissionManager.instance.LoginEvent (this);
		}else{
			//如果id为0，直接刷新界面
			RefreshEvent();
  		}
		//把刚刷出来的任务存入本地
		MissionManager.instance.SaveData (this);
	}
    //任务在干掉时，随机重制一个任务
	void ReInit()
	{
		// Clearing id first makes Init skip LogoutEvent for the mission being replaced.
		int id=StaticBountyMission.GetRangeId ();
		this.id = 0;
		Init (id);
	}
	/// <summary>
	/// 初始化targetCount用，根据星级加倍
	/// </summary>
	void InitTarget(){
		if (IsBasicValue ()) {
			//如果是关卡赠送金币，特殊处理
			if (mType == MissionType.CollectGold) {
				//需要注意，只有在这的地方需要用这个方法拿
				targetValue =ModelEnemy.GetBossDropDontCalc (modelData.GetValue (star)) * random01;// 过了第？关，这样获取
			} else {
				targetCount = modelData.GetValue (star);
				targetValue = new BasicValue (targetCount);
			}
		} else {
			// Targets come from the template column "value" + star, for example "value2" for a
			// two-star mission.
			targetCount = modelData.GetValue (star);
		}
	}

	/// <summary>
	/// 获取这个任务可以领取的钻石数
	/// </summary>
	/// <returns>The award diamond.</returns>
	public BasicValue GetAwardDiamond(){
		// Read from the template column "diamond" + star and parsed into a BasicValue.
		return modelData.GetDiamond (star);
	}
 
	/// <summary>
	/// 添加已经完成数
	/// </summary>
	/// <param name="c">C.</param>
	void AddCount(int c){
		curCount += c;
		// Progress is saved on every call, including AddCount(0).
		MissionManager.instance.SetCount (this);
		// The percent is not clamped. For example, a count of 7 against a target of 5 gives 1.4,
		// while strCur shows "5".
		percent = curCount * 1f / targetCount;
		strCur = curCount.ToString ();
		strMax = targetCount.ToString ();
		if (curCount > targetCount) {
			strCur = strMax;
		}
		strDesc = GetDesc (targetCount.ToString());
		CheckFinish ();
		RefreshEvent ();
	}
	/// <summary>
	/// 为非count的任务添加基本值
	/// </summary>
	/// <param name="count">Count.</param>
	void AddBasicValue(BasicValue ev){
		curValue += ev;
		MissionManager.instance.SetBasicValue (this);
		// Same flow as AddCount, with the ratio taken as a BasicValue division cast to float.
		percent = (float)(curValue/targetValue);
		strCur = curValue.ToString ();
		strMax = targetValue.ToString ();
		if (curValue > targetValue) {
			strCur = strMax;
		}
		strDesc = GetDesc (targetValue.ToString());
		CheckFinish ();
		RefreshEvent ();
	}

	/******************************/
	/// <summary>
	/// 刷新事件.参数string desc 任务目标描述,参数string cur 当前完成数,
	/// 参数string max 最大完成数,参数float percent 完成数的百分比,参数bool isFinish 是否已经完成任务
	/// </summary>
	public delegate void DelOnRefresh(string desc, string cur, string max, float percent, bool isFinish);
	public DelOnRefresh eventOnRefresh;
	/// <summary>
	/// 初始数据和任务有更改的。发送监听事件
	/// </summary>
	void RefreshEvent()
	{
		// With no subscriber, the update is simply dropped.
		if (eventOnRefresh != null) {
			eventOnRefresh (strDesc, strCur, strMax,percent,isFinished);
		}
	}
	/// <summary>
	/// Pushes the current state once into the given callback without subscribing it; method must
	/// not be null.
	/// </summary>
	public void RefreshEvent(DelOnRefresh method)
	{
		method (strDesc, strCur, strMax,percent,isFinished);
	}

	//获取任务完成场景描述
	string GetDesc(string target){
		string info=modelData.GetInfo ();
		// "/n" becomes the target. For wheel and box missions, "/s" becomes the wheel description
		// or box name for random01; for example, "Open /n /s" with a target of 3 becomes "Open 3 "
		// followed by the box name.
		string result = info.Replace ("/n", target);

		switch (mType) {
		case MissionType.GetIncomeByWheel:
			result=result.Replace("/s",StaticPassiveSkillWheel.Instance ().GetDesc(random01));
			break;
		case MissionType.OpenBoxById:
			result=result.Replace("/s",StaticDropBox.Instance ().GetName(random01));
			break;
		default:
			break;
		}
		return result;
	}



	/// <summary>
	/// 刷新任务时都能判断
	/// </summary>
	void CheckFinish(){
        //如果没有任务，从这里就返回
        if (id == 0) {
            // Empty slots never finish, even though AddCount(0) still runs for them.
            return;
        }
		if (!isFinished) {
			if (IsBasicValue ()) {
				// This tests greater-than or equal separately with BasicValue comparison; once
				// set, finish is never re-checked.
				if (curValue > targetValue || curValue == targetValue) {
					isFinished = true;
				}
			} else {
				if (curCount >= targetCount) {
					isFinished = true;
				}
			}
		}
	}

	/// <summary>
	/// 类似collect gold之类拥有基本加成的不同处理方式
	/// </summary>
	/// <returns><c>true</c>, if basic value was ised, <c>false</c> otherwise.</returns>
	bool IsBasicValue()
	{
		// These four types track progress through curValue and targetValue instead of the int
		// count.
		return mType == MissionType.CollectGold || mType == MissionType.GetDiamondByAngel ||mType == MissionType.GetRecoinCoin || mType == MissionType.SaveRebornCoin ;
	}

	public void OnStepFinish(EnemyBase fb){
		switch (mType) {
		case MissionType.FinishStepByLevel:
			AddCount (1);
			break;
		case MissionType.FinishStepByReward:
			// FinishStepByReward counts only enemies whose data has isBoxDrop set.
			if (fb.mData.isBoxDrop) {
				AddCount (1);
			}
			break;
		default:
			Debug.LogError (" the mission type is error : " + mType);
			break;
		}
	}

	public void OnAttackCount()
	{
		switch (mType) {
		case MissionType.AttackByPlayer:
		case MissionType.AttackByQTE:
			AddCount (1);
			break;
		default:
			Debug.LogError (" the mission type is error : " + mType);
			break;
		}
	}
    //通过Boss关，计数加一
	public void OnFinishedBossLevel(bool isWin)
	{
		if (isWin) {
			switch (mType) {
			case MissionType.FinishLevel:
				AddCount (1);
				break;
			default:
				Debug.LogError (" the mission type is error : " + mType);
				break;
			}
		}
	}
	public void OnUpgradeMercenaryCount(int addLevel){
		// Adds the number of levels gained in one call.
		AddCount (addLevel);
	}
		
	/// <summary>
	/// 每次收集金币检查,只监听一次
	/// </summary>
	/// <param name="cGold">C gold.</param>
	public void OnCollectGold(BasicValue ev){
		//如果是收集金币任务并且收集的钱大于0，加收集的钱，否则不做其他事情
		if (mType == MissionType.CollectGold && ev > new BasicValue (0)) {
			// Only positive amounts on a CollectGold mission add progress.
			AddBasicValue (ev);
		}
	}

	//找到一次遭遇事件
	public void OnFindexFloorCase(ModelFloor index)
	{
		AddCount (1);
	}
		
	/************************收益差不多的任务**************************/
	//得到钻石,魔王送钻石的时候走的这里
	public void OnGetDiamond(BasicValue v)
	{
		AddBasicValue (v);
	}
	//存取上限钻石的方法
	public void OnSaveDiamondAdd(BasicValue v)
	{
		AddBasicValue(v);
	}
	public void OnAddRebornCoin(BasicValue add)
	{
		if (add > new BasicValue (0)) {
			// Only a positive amount of reborn coin counts.
			AddBasicValue (add);
		}
	}
	public void OnAddPlayerLevel(int add)
	{
		if (add > 0) {
			AddCount (add);
		}
	}

	//解锁遭遇事件
	public void OnUnlockFloor(ModelFloor m){
		AddCount (1);
	}
	//解锁遭遇事件的技能
	public void OnUnlockFloorSkill(ModelFloor m)
	{
		AddCount (1);
	}
	/*****************************************************************/
	//获取与之前不同的角色
	public void OnRoleAdd(int count)
	{
		AddCount(count);
	}
    //等级提升1，涉及到升星级
    public void OnRoldLevelUp(){
		AddCount (1);
	}

	/*****************************************************************/
	public void OnReborn(){
		AddCount (1);
	}
		
	/*****************************************************************/
	//圆满通过，如果是被动转动的方式，会在SkillManager里监听
	public void OnFinishDanceFlow(bool isWin)
	{
		if (isWin) {
			AddCount (1);
		}
	}

	//进入对弈关卡
	public void OnEnterDanceFlow(bool isWin)
	{
		// Counts only when the current battle flow is DancerBattle and the player did not lose.
		if (BattleFlow.IsFlow (BattleFlowType.DancerBattle) && !BattleFlow.isLoseByPlayer) {
			AddCount (1);
		}
	}

	//获取新角色
	public void OnGetNewRole(ModelRole m)
	{
		AddCount (1);
	}

	/********************PVP******************/
	/// <summary>
	/// 赢了X次pvp
	/// </summary>
	/// <param name="isWin">If set to <c>true</c> is win.</param>
	public void OnGetPvpStar(int count){
		AddCount (count);
	}
	/// <summary>
	/// 竞技一次
	/// </summary>
	/// <param name="isWin">If set to <c>true</c> is win.</param>
	public void OnPvpFinishByCount(){
		AddCount (1);
	}

	/******************************************/

	public void OnWheelIncome(ModelPassiveSkillWheel m)
	{
		//如果是指定技能or比其好的技能
		if(m!=null&&random01 <= m.templateID){
			// Counts when the wheel skill's templateID is at least random01, for example skill 4
			// for a target of 3.
			AddCount (1);
		}
	}
	public void OnOpenBoxById(int id,bool isDrop)
	{
		//如果拿到宝箱，并且是指定的宝箱
		if (isDrop && id == random01) {
			// Needs an actual drop of the exact box id rolled into random01.
			AddCount (1);
		}
	}
	/// <summary>
	/// Counts on every call, whatever the id and drop result are.
	/// </summary>
	public void OnOpenBox(int id,bool isDrop)
	{
		//如果拿到宝箱无论是不是指定的宝箱
		AddCount (1);
	}

	public void OnWinStreak(){
		AddCount (1);
	}

	/*****************************************/

	public void OnWinByAction()
	{
		if(!BattleFlow.isLoseByPlayer)
			AddCount (1);
	}
	public void OnPressPerfectCount(ComboType tp)
	{
		if (tp == ComboType.Perfect && BattleFlow.IsFlow (BattleFlowType.DancerBattle)) {
			AddCount (1);
		}
	}
	public void OnCombo10(int combo){
		// Counts once at each multiple of 10 during a DancerBattle, for example at 10, 20 and 30
		// but not at 9 or 15.
		if (BattleFlow.IsFlow (BattleFlowType.DancerBattle) && combo > 9 && combo % 10 == 0) {
			AddCount (1);
		}
	}
	public void OnFullCombo(){
		AddCount (1);
	}
	public void OnUseRebornCount(E_Statistic e,string value)
	{
		if (e == E_Statistic.BuyInRebornCount) {
			// Only the BuyInRebornCount statistic counts; all other statistics are ignored.
			AddCount (1);
		}
	}
		
	public void OnPressGreat(ComboType tp){
		// Perfect also counts as Great, but only during a DancerBattle.
		if (tp == ComboType.Great || tp == ComboType.Perfect) {
			if (BattleFlow.IsFlow (BattleFlowType.DancerBattle)) {
				AddCount (1);
			}
		}
	}

	//HALL 获取花
	public void OnAddFlower(int count)
	{
		if (count > 0) {
			AddCount (count);
		}
	}

	public void OnGetGemCountByAngel(BasicValue v){
		AddCount (1);
	}

    //GM 设置完成
	internal void GMSetFinish()
	{
		// Notifies MissionManager directly without changing isFinished or progress.
		MissionManager.instance.SetFinished (this);
	}
}
