/*
 * Holds one floor's state and its derived numbers. The state is the level, the skill-unlock index,
 * the crisis case and its tap count. From these it derives upgrade and skill prices, damage, DPS
 * and a per-frame attack countdown. Template columns come from StaticFloor, art and chat come from
 * the ModelFloorRes chosen by SetResId, and skill unlocks go through skillCtrl, which pushes
 * passive skills into buffModel. Damage and speed combine this floor's buffs, the assigned role's
 * buffs and global BuffModelManager values. The Level and curLockIndex setters recache prices, and
 * RefreshEvent recaches speeds and fires eventOnRefresh, so the methods that change state end with
 * it.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 每个房间的build， damage 等计算
/// </summary>
public class ModelFloor : ModelBase<StaticFloor>
{
	public delegate void DelOnRefresh(ModelFloor m);
	/// <summary>
	/// Raised by RefreshEvent after the speeds are recached; listeners receive this floor.
	/// </summary>
	public DelOnRefresh eventOnRefresh;
	
	public delegate void DelOnAtkTime(float curTime, float sumTime);
	/// <summary>
	/// Raised on every UpdateAttack call with the remaining countdown and the full interval
	/// (Speed).
	/// </summary>
	public DelOnAtkTime eventOnAtkTime;

	/// <summary>
	/// Cached copies of WorkSpeed and DontWorkSpeed. They stay at 1 until the first RefreshEvent,
	/// and an empty Load does not call it.
	/// </summary>
	float calcedWorkSpeed = 1f;
	float calcedDontWorkSpeed = 1f;
	
	public ModelFloorSkill skillCtrl = new ModelFloorSkill();


	public BuffModel buffModel = new BuffModel();
	
	/// <summary>
	/// The template must be set before Load, because setting Level during Load reads "initcost" to
	/// price upgrades.
	/// </summary>
	public ModelFloor(int id, string loadData)
	{
		SetTemplateID(id);
		Load(loadData);
	}
	
	/// <summary>
	/// Cached upgrade prices for +1, +10 and +100 levels, with the global upgrade-cost buff
	/// applied; RefreshCost rewrites all three whenever Level is set.
	/// </summary>
	public BasicValue bvUpgrade1 {get; private set;}
	
	public BasicValue bvUpgrade10 {get; private set;}
	
	public BasicValue bvUpgrade100 {get; private set;}

	/// <summary>
	/// Cached price of the next skill unlock, recomputed whenever curLockIndex is set.
	/// </summary>
	BasicValue mBvUpgradeSkill;
	public BasicValue bvUpgradeSkill {
		get {
			return mBvUpgradeSkill;
		}
		private set {
			mBvUpgradeSkill = value;
		}
	}

	public int Level 
	{
		get {
			return mLv;
		}
		private set {
			mLv = value;
			RefreshCost();			
		}
	}

	int mLockIndex;
	public int curLockIndex
	{
		get {
			return mLockIndex;
		}
		private set {
			mLockIndex = value;
			// GetSkillCost only reads the static level table through skillCtrl, so this works
			// before skillCtrl.Init has run.
			bvUpgradeSkill = GetSkillCost();
		}
	}

	public int curCaseIndex
	{
		get;
		private set;
	}

	public bool isLeftDoor
	{
		get {
			return modelRes.isLeftDoor;
		}
	}

	/// <summary>
	/// Saved as the fourth save field. It is reset to the global "crisis_tap_count" when a nonzero
	/// case is set or when a save has only three fields.
	/// </summary>
	public int curCaseTapCount
	{
		get;
		set;
	}

	int mResId;
	
	/// <summary>
	/// 楼层资源
	/// </summary>
	/// <value>The resource identifier.</value>
	public int resId
	{
		get {
			return mResId;
		}
		private set {
			// Res data and chat lists reload only on a change. Because mResId starts at 0,
			// assigning 0 first never fills the chat lists, and the chat methods read them.
			if(mResId != value)
			{
				mResId = value;
				modelRes.SetTemplateID(mResId);
				listModelChatMain = StaticJson<StaticFloorChat>.Instance().GetListMain( modelRes.dialogId);
				listModelCharNpc = StaticJson<StaticFloorChat>.Instance().GetListNpc( modelRes.dialogId);
			}
		}
	}

	/// <summary>
	/// 只包含主角的楼层聊天
	/// </summary>
	public List<ModelFloorChat> listModelChatMain {get;private set;}
	public List<ModelFloorChat> listModelCharNpc {get;private set;}

	ModelFloorRes mModelRes;
	public ModelFloorRes modelRes
	{
		get {
			if (mModelRes == null) {
				mModelRes = new ModelFloorRes();
			}
			return mModelRes;
		}
	}

	void RefreshCost()
	{
		bvUpgrade1 = GetUpgradeCost(1);
		bvUpgrade10 = GetUpgradeCost(10);
		bvUpgrade100 = GetUpgradeCost(100);		
	}


	public int GetBuildIndex()
	{
		return ZenveRix.LocalString<FloorData, E_Floor>.instance.GetBuildIndex(this);
	}

	/// <summary>
	/// 攻击刷新
	/// </summary>
	public float atkTimeParam {get; private set;}

	public string StrDamage
	{
		get {
			return GetStr("damage");
		}
	}
	
	public string StrCost
	{
		get {
			return GetStr("initcost");
		}
	}
	int mLv = 1;

	/// <summary>
	/// 速度
	/// </summary>
	public float Speed
	{
		// Seconds between attacks: the worked value when a role is assigned, otherwise the no-man
		// value, both read from the caches that RefreshEvent fills.
		get
		{
			if(HasManAtk()) {
				return calcedWorkSpeed;
			}
			return calcedDontWorkSpeed;
		}
	}

	float WorkSpeed
	{
		get
		{
			float speed = GetFloat("speed");
			float sf = SpeedFactor;
			// A positive factor shortens the interval; for example, speed 2 with factor 0.5 gives
			// 2 / 1.5 ≈ 1.33.
			if(sf != 0)
			{
				speed /= (1 + sf);
			}
			return speed;
		}
	}

	float DontWorkSpeed
	{
		get
		{
			float speed = GetFloat("nomanspeed");
			float sf = SpeedFactor;
			if(sf != 0)
			{
				speed /= (1 + sf);
			}
			return speed;
		}
	}

	/// <summary>
	/// Sum of additive fractions: the role's current-floor efficiency buff and its percentForQua
	/// (only when a role is assigned), plus the global all-buildings efficiency buff.
	/// </summary>
	float SpeedFactor
	{
		get {
			float speedPercentage = 0;

			if(modelRole != null)
			{
				speedPercentage += modelRole.buffModel.GetValue(BuffType.当前楼层效率);
				speedPercentage += modelRole.percentForQua;
			}
			
			speedPercentage += BuffModelManager.GetValue(BuffType.所有楼房的效率);

			return speedPercentage;
		}
	}

	public ModelRole modelRole {get; private set;}
	
	/// <summary>
	/// Also points the skill controller at the same template and names the buff model
	/// "Floor_&lt;id&gt;".
	/// </summary>
	public override void SetTemplateID (int id)
	{
		base.SetTemplateID (id);
		skillCtrl.SetTemplateID(id);
		buffModel.modelName = "Floor_" + id;
	}

	public int Need
	{
		get {
			return GetInt("need");
		}
	}

	/// <summary>
	/// 解锁楼房
	/// </summary>
	public void Unlock()
	{
		if (modelRole != null) {
			modelRole.modelLvskill.CheckSkill();
		}
		RefreshEvent();
	}

	public string ToSaveString()
	{
		// Format is Level_lockIndex_caseIndex_tapCount, for example "12_2_0_5"; SetFlied reads the
		// fields back in the same order.
		string str = Level + "_" + curLockIndex + "_" + curCaseIndex + "_" + curCaseTapCount;
		return str;
	}

	void SetFlied(string text)
	{
		string[] strs = text.Split('_');
		int index = 0;
		Level = int.Parse(strs[index++]);
		curLockIndex = int.Parse(strs[index++]);
		curCaseIndex = int.Parse(strs[index++]);
		// A save with only three fields falls back to the global "crisis_tap_count".
		if(index < strs.Length) {
			curCaseTapCount = int.Parse(strs[index]);
		} else {
			curCaseTapCount = GlobalParms.GetInt("crisis_tap_count");
		}
	}

	protected void Load(string text)
	{
		// An empty save gives a fresh floor at level 1 with no skills unlocked, and RefreshEvent
		// is not called on this path.
		if (string.IsNullOrEmpty(text)) {
			skillCtrl.Init(this);
			Level = 1;
			curLockIndex = 0;
			return;			
		}
		// The fields must be parsed before skillCtrl.Init, which reads curLockIndex to know how
		// many skills to apply again.
		SetFlied(text);		
		skillCtrl.Init(this);
		RefreshEvent();
	}

	/// <summary>
	/// 加载的时候用
	/// </summary>
	/// <param name="text">Text.</param>
	public void Reload(string text)
	{
		if (string.IsNullOrEmpty(text)) {
			Level = 1;
			curLockIndex = 0;
			return;
		}
		// Keeps the existing skillCtrl and its passive skill objects, applying the first
		// curLockIndex skills again through Reload instead of Init.
		SetFlied(text);
		//因为皇帝会在载入的时候存着一些技能
		skillCtrl.Reload();
		RefreshEvent();
	}

	/// <summary>
	/// 清空该楼层所有的数据
	/// </summary>
	public void ClearData()
	{
		// ClearAllSkill only empties the controller's list, so buffModel drops its skills
		// separately on the next line.
		skillCtrl.ClearAllSkill();
		
		buffModel.ClearSkills();
		Level = 1;
		curLockIndex = 0;
	}

	/// <summary>
	/// 设置建筑
	/// </summary>
	public void SetResId(int id)
	{
		resId = id;
	}

	public void SetSkillIndex(int index)
	{
		curLockIndex = index;
		RefreshEvent();
	}

	public void LevelUp(int addLevel)
	{
		Level += addLevel;
		RefreshEvent();
	}

	public void UnlockSkill()
	{
		skillCtrl.UnlockCurrent();
		RefreshEvent();
	}

	/// <summary>
	/// Any addLevel other than 1 or 10 is checked against the 100-level price; the comparison uses
	/// GetCost1/10/100 directly.
	/// </summary>
	public bool CanLevelUp(int addLevel)
	{
		BasicValue gold = ZenveRix.LocalString<HeroData, E_HeroAttribute>.instance.Gold;
		if(addLevel == 1) {
			return gold >= GetCost1();
		} else if(addLevel == 10) {
			return gold >= GetCost10();
		} else {
			return gold >= GetCost100();
		}
	}

	public bool CanUnlockSkill ()
	{
		if(!NeedUnlockSkill()) {
			return false;
		}

		return true;
	}

	/// <summary>
	/// 是否满足解锁技能等级
	/// </summary>
	public bool NeedUnlockSkill()
	{
		return skillCtrl.CanUnlock(Level);
	}

	/// <summary>
	/// 获取升级的花费
	/// </summary>
	public BasicValue GetUpgradeCost(int addLevel)
	{
		BasicValue cost = null;
		if(addLevel == 1) {
			cost = GetCost1();
			
		} else if(addLevel == 10) {
			cost = GetCost10();
			
		} else {
			cost = GetCost100();
		}
		float p = BuffModelManager.GetValue(BuffType.所有楼层的升级花费);
		return cost * (1 + p);
	}

	BasicValue GetCost1()
	{
		return GetCostByLevel(Level);
	}

	/// <summary>
	/// Price of one level is initcost * 1.075^level; for example, initcost 10 at level 2 gives
	/// about 11.56.
	/// </summary>
	BasicValue GetCostByLevel(int level)
	{
		double initCost = new BasicValue(StrCost).GetDouble();
		return new BasicValue(System.Math.Pow(1.075f, level) * initCost);
	}

	public BasicValue GetSkillCost()
	{
		return GetSkillCost(skillCtrl.GetUnlockLevel(curLockIndex));
	}

	/// <summary>
	/// Same growth as GetCostByLevel, scaled by the fixed multiplier p and evaluated at the floor
	/// level the next skill needs (10, 25, … from StaticFloorSkill.AllLevel).
	/// </summary>
	BasicValue GetSkillCost(int level)
	{
		double p = 5.026315789;
		double initCost = new BasicValue(StrCost).GetDouble();
		return new BasicValue( System.Math.Pow(1.075f, level) * initCost * p);
	}

	BasicValue GetCost10()
	{
		return GetCost10(Level);
	}

	/// <summary>
	/// Geometric sum of ten consecutive level prices starting at level: first * (1 - a^10) / (1 -
	/// a). With initcost 10 at level 1, first ≈ 10.75 and the factor ≈ 14.15, giving about 152.
	/// </summary>
	BasicValue GetCost10(int level)
	{
		double initCost = new BasicValue(StrCost).GetDouble();
		float a = 1.075f;
		BasicValue first = new BasicValue(System.Math.Pow(a, level) * initCost);
		return first * (1- System.Math.Pow(a, 10))  / (1 - a);
	}

	BasicValue GetCost100()
	{
		return GetCost100(Level);
	}
	/// <summary>
	/// Same geometric sum, taken over 100 levels.
	/// </summary>
	BasicValue GetCost100(int level)
	{
		double initCost = new BasicValue(StrCost).GetDouble();
		float a = 1.075f;
		BasicValue first = new BasicValue(System.Math.Pow(a, level) * initCost);
		return first * (1 - System.Math.Pow(a, 100)) / (1 - a);
	}

	/// <summary>
	/// 获取当前详细面板展示的本层最终的伤害
	/// </summary>
	/// <returns>The final damage.</returns>
	public BasicValue GetFinalDamage()
	{
		BasicValue damage = GetDamage(Level);

		return damage;
	}

	public BasicValue GetDPS ()
	{
		// Damage per attack divided by seconds per attack.
		return GetFinalDamage() / Speed;
	}

	public BasicValue GetDPSByOffline()
	{
		return GetDamage(Level, true) / Speed;
	}

	/// <summary>
	/// Returns base * (1 + B) * (1 + floor skill) * (1 + damage factor) + active share. Example:
	/// base 100, B 0.1, floor skill 0.2 and factor 0.5 give 100 * 1.1 * 1.2 * 1.5 = 198 before the
	/// active share. isOffline swaps the online B for the offline one.
	/// </summary>
	public BasicValue GetDamage(int level,bool isOffline = false, bool isCalcAdd = false)
	{
		//基础计算
		BasicValue basicDamage = GetDamageByFormula(level);

		float successFactorB = 0;
		if(!isOffline) {
			successFactorB = GetOnlineFactorB();
		} else {
			successFactorB = GetOfflineFactorB();
		}
		float floorSkillFactor = FactorFloorSkill();
		float damageFactor = DamageFactor();

		//主动加成
		BasicValue atkDamage = new BasicValue(0);
		// The active share scales the hero's DefaultAtk by the conversion buffs of this floor and
		// its role. It does not depend on level, so GetDamageAdditional skips it through
		// isCalcAdd.
		if(!isCalcAdd)
		{
			float p = buffModel.GetValue(BuffType.主动产能的转化为该楼层产能);
			if(modelRole != null) {
				p += modelRole.buffModel.GetValue(BuffType.主动产能的转化为该楼层产能);
			}
			// 其实是插件的伤化
			atkDamage = Singleton<Hero>.instance.DefaultAtk * p;
		}
		return basicDamage * (1 + successFactorB) * (1 + floorSkillFactor) * (1 + damageFactor) + (atkDamage);
	}

	float DamageFactor()
	{
		float p = (float)BuffModelManager.GetValue(BuffType.所有楼层产能);
		p += (float)BuffModelManager.GetValue(BuffType.总产能);
		if(modelRole != null) {
			p += (float)modelRole.buffModel.GetValue(BuffType.该楼层产能);
			p += modelRole.percentForQua;
		}
		ModelPassiveSkill m = BuffModelManager.GetSkill(BuffType.当前楼房产能);
		
		// This passive only counts for the floor whose build index equals its triggerParm, and its
		// addValue is divided by 100 before being added.
		if(m != null && GetBuildIndex() == m.triggerParm)
		{
			p += m.addValue / 100;
		}

		// Boss flows add one more global output buff.
		if(BattleFlow.IsBossFlow()) 
		{
			float value = (float)BuffModelManager.GetValue(BuffType.超级订单时的总产能);
			p += value;
		}

		return p;
	}

	float FactorFloorSkill()
	{
		return buffModel.GetValue(BuffType.该楼层产能);
	}

	float GetOnlineFactorB()
	{
		float b =  BuffModelManager.GetValue(BuffType.在线时总产能初始值);
		if(BattleFlow.IsBossFlow()) 
		{
			b += BuffModelManager.GetValue(BuffType.超级订单时的总产能融资项);
		}
		return b;
	}
	
	float GetOfflineFactorB()
	{
		float b = BuffModelManager.GetValue(BuffType.离线时总产能);
		if(BattleFlow.IsBossFlow()) 
		{
			b += BuffModelManager.GetValue(BuffType.超级订单时的总产能融资项);
		}
		return b;
	}

	/// <summary>
	/// 不计算插件的伤化
	/// </summary>
	/// <returns>The damage by formula.</returns>
	public BasicValue GetDamageByFormula(int level)
	{	
		//等比数列的前n项和
		//原公式
		//Sum = initcost*（1-稳步常量^当前层数）/（1-稳步常量）
		//3 * (1 - Math.Pow(1.0177 , 11))  / (1-1.0177)
		//会出现分母是零的情况
		//这样解决
		//Sum =  initcost * （1-Math.Pow（常量，当前层数））/  -( 常量 - 1 )
		if (level == 1) {
			return new BasicValue(StrDamage);
		}
		else {
			BasicValue basicDamage;
			double inDamage = new BasicValue(StrDamage).GetDouble();
			// Equals inDamage * (1.0177^level - 1) / 0.0177, the sum of 1.0177^k for k =
			// 0..level-1; level 2 gives inDamage * 2.0177, and level 1 matches the direct return.
			double newInDamage = inDamage*(1 - System.Math.Pow(1.0177, level))/  -( 1.0177 - 1 );
			basicDamage = new BasicValue(newInDamage);
			
			return basicDamage;
		}
	}

	/// <summary>
	/// 获取附加的伤害
	/// </summary>
	/// <returns>The damage additional.</returns>
	/// <param name="addLevel">Add level.</param>
	public BasicValue GetDamageAdditional(int addLevel)
	{
		// Both calls exclude the level-independent active share, so the result is the damage
		// gained from addLevel more levels.
		BasicValue basicAdditionalDamage = GetDamage(Level + addLevel, false, true) - GetDamage(Level, false, true);

		if( basicAdditionalDamage == new BasicValue(0)){
			Debug.Log("GetDamage " +  GetDamage(Level).largeValue + "\n next GetDamage " + GetDamage(Level + addLevel).largeValue);
		}
		return basicAdditionalDamage;
	}

	/// <summary>
	/// 刷新的事件
	/// </summary>
	public void RefreshEvent()
	{
		// Speeds are cached here because Speed is read on every UpdateAttack.
		calcedWorkSpeed = WorkSpeed;
		calcedDontWorkSpeed = DontWorkSpeed;
		if(eventOnRefresh != null) {
			eventOnRefresh(this);
		}
	}


	/// <summary>
	/// Changing the role changes which speed applies and which buffs count, so the caches are
	/// refreshed.
	/// </summary>
	public void SetRole(ModelRole m)
	{
		modelRole = m;
		RefreshEvent();
	}

	/// <summary>
	/// 控制每次攻击的速度
	/// </summary>
	public bool UpdateAttack()
	{
		// Counts down by frame time and clamps into [0, Speed]. Once at 0, it returns true on
		// every call until ResetAtkTime refills it.
		atkTimeParam -= Time.deltaTime;

		atkTimeParam = Mathf.Clamp(atkTimeParam, 0, Speed);

		if(eventOnAtkTime != null)
		{
			eventOnAtkTime(atkTimeParam, Speed);
		}
		if(atkTimeParam == 0)
		{
			return true;
		}
		return false;
	}

	public void ResetAtkTime()
	{
		atkTimeParam = Speed;
	}

	public bool IsUnlock()
	{
		return ZenveRix.LocalString<FloorData, E_Floor>.instance.IsUnlockFloor(this);
	}

	/// <summary>
	/// Case index 0 means there is no case.
	/// </summary>
	public bool HasCase()
	{
		return curCaseIndex != 0;
	}

	public bool CanWork()
	{
		return !HasCase() && IsUnlock();
	}

	public void Reborn()
	{
		Level = 1;
		curCaseIndex = 0;
		skillCtrl.Reborn();
		curLockIndex = 0;
		if(modelRole != null) 
		{
			modelRole.CheckSkill();
		}
		RefreshEvent();
	}

	/// <summary>
	/// 不保存数据
	/// </summary>
	/// <param name="caseIndex">Case index.</param>
	public void SetCase(int caseIndex)
	{
		// Only a nonzero case resets the tap count; clearing the case to 0 keeps the current
		// count.
		curCaseIndex = caseIndex;
		if(caseIndex != 0) {
			curCaseTapCount = GlobalParms.GetInt("crisis_tap_count");
		}
		RefreshEvent();
	}

	/// <summary>
	/// 没有对话的时候返回propose
	/// </summary>
	/// <returns>The random chat.</returns>
	public ModelFloorChat GetRandomMainChat()
	{
		// Falls back to NPC chat when the floor has no main-character lines.
		if(listModelChatMain.Count < 1) {
			return GetRandomNpcChat();
		}
		return listModelChatMain[UnityEngine.Random.Range(0,listModelChatMain.Count)];
	}

	public ModelFloorChat GetRandomNpcChat()
	{
		return listModelCharNpc[UnityEngine.Random.Range(0,listModelCharNpc.Count)];
	}

	/// <summary>
	/// 是否有英雄在工作
	/// </summary>
	/// <returns><c>true</c> if this instance has man atk; otherwise, <c>false</c>.</returns>
	public bool HasManAtk()
	{
		return modelRole != null;
	}


	/// <summary>
	/// Output over sumTime seconds: online DPS when a role is assigned, and DPS with the offline B
	/// factor otherwise.
	/// </summary>
	public BasicValue GetDps(double sumTime)
	{
		BasicValue damage = new BasicValue(0);
		if(modelRole != null)
		{
			damage = GetDPS() * sumTime;
		}
		else
		{
			damage = sumTime * GetDPSByOffline();
		}
		return damage;
	}

	/// <summary>
	/// 是否在工作的楼层
	/// </summary>
	public ModelRole GetModelRole()
	{
		// Without a cached role, searches owned roles for one whose attribution (-1 is skipped)
		// indexes this floor in FloorData.units, then binds it through SetRole, which refreshes.
		if (modelRole != null) {
			return modelRole;
		}

		List<ModelRole> list = ZenveRix.LocalString<RoleData, ED_Role>.instance.hasRoles;
		for (int i= 0; i < list.Count; i++) {
			int attr = list[i].attribution;
			if(attr != -1) {
				if(ZenveRix.LocalString<FloorData, E_Floor>.instance.units[attr] == this) {
					SetRole(list[i]);
					return modelRole;
				}
			}
		}

		return null;
	}
}
