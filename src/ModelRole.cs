/*
 * Holds one role's live state on top of a table row read with GetInt and GetStr: floor placement,
 * level, shard count, stamina and its recovery clock. SetTemplateID builds or refreshes four
 * companion models (teammate, charm, skill, upgrade cost) from the template and the current level,
 * and after that the level setter keeps the last three in step. A role is built either from a save
 * string, whose layout ToSaveStr writes and Reload reads back, or from an id and a count, where an
 * enemy takes the count as its level. Stamina changes refresh the floor the role is placed on,
 * while eventOnRefresh, the static eventOnUpgrade and eventOnStaminaTime notify listeners.
 */
using UnityEngine;
using ZenveRix;
using System;

/// <summary>
/// 角色的数据逻辑
/// 之前是以楼层为中心进行逻辑的, 这个类对应着 玩家拥有的角色
/// </summary>
public class ModelRole : ModelBase<StaticRole>
{
    #region 属性, 从表格取数据
    /// <summary>
    /// 头像
    /// </summary>
    private Sprite mIcon;
    public Sprite sprIcon
    {
        get
        {
            // The icon is looked up once from the Res column and cached, so later reads return the
            // same sprite.
            if (mIcon == null)
            {
                mIcon = SpriteRes.GetRoleHeadIcon("Head_" + GetStr("Res"));
            }
            return mIcon;
        }
    }
    /// <summary>
    /// 是否可获得
    /// </summary>
    public bool isOpen
    {
        get
        {
            return GetInt("online") != 0;
        }
    }

    /// <summary>
    /// 是否可以换脸
    /// </summary>
    public bool CanChangeFace
    {
        get
        {
            return GetInt("face") != 0;
        }
    }
    /// <summary>
    /// 是否是敌人
    /// </summary>
    public bool IsEnemy { get; private set; }


    /// <summary>
    /// 级别
    /// </summary>
    private int mLevel = 1;
    public int level
    {
        get
        {
            return mLevel;
        }
        private set
        {
            // Sub-models are only told about a real change; on first construction they are still
            // null and read the level themselves in SetTemplateID.
            if (mLevel != value)
            {
                mLevel = value;
                if (modelLvdmg != null)
                {
                    modelLvdmg.SetLevel(value);
                }
                if (modelLvskill != null)
                {
                    modelLvskill.SetLevel(value);
                }
                if (modelLvup != null)
                {
                    modelLvup.SetLevel(value);
                }
            }
        }
    }
    /// <summary>
    /// 角色色位置
    /// 这里获得的角色有可能是敌人
    /// </summary>
    public ModelRoleJoin modelJoin { get; private set; }

    /// <summary>
    /// 角色的魅力基础模板
    /// </summary>
    public ModelRoleLvdmg modelLvdmg { get; private set; }

    /// <summary>
    /// 角色的技能基础模板
    /// </summary>
    public ModelRoleLvskill modelLvskill { get; private set; }

    /// <summary>
    /// 角色的升级信息
    /// </summary>
    public ModelRoleLvup modelLvup { get; private set; }

    /// <summary>
    /// 角色技能的Buffs, 和楼层中角色的Buffs不同
    /// </summary>
    public BuffModel buffModel
    {
        get
        {
            // This is the static registry in ModelRoleLvskill, shared by every role rather than
            // kept per role.
            return ModelRoleLvskill.buffModel;
        }
    }

    /// <summary>
    /// 属性楼层
    /// </summary>
    public ModelFloor modelFloor
    {
        get
        {
            // -1 means the role is not placed on any floor, so there is no floor model to return.
            if (attribution == -1)
            {
                return null;
            }
            return LocalString<FloorData, E_Floor>.instance.GetFloor(attribution);
        }
    }
    /// <summary>
    /// 添加至楼层索引,
    /// 当存储时该索引存储为 -1
    /// </summary>
    private int mAtt = -1;
    public int attribution
    {
        get
        {
            return mAtt;
        }
        set
        {
            // Moving a role can take it onto or off an unlocked floor, so the skill is re-checked
            // to add or remove its global buff.
            if (mAtt != value)
            {
                mAtt = value;

                // 检查技能
                if (modelLvskill != null)
                {
                    modelLvskill.CheckSkill();
                }
            }
        }
    }

    /// <summary>
    /// 当前碎片数
    /// </summary>
    private int mCount = 1;
    public int count
    {
        get
        {
            return mCount;
        }
        private set
        {
            mCount = value;

            // 自动将其设置为拥有该角色
            if (!hasRole && value > 0)
            {
                hasRole = true;
            }
        }
    }
    /// <summary>
    /// 拥有该角色, 灰度图只是用来作提示, 算法中不通用
    /// </summary>
    public bool hasRole { get; private set; }

    /// <summary>
    /// 等级上升至目前有的累计碎片的数量
    /// 已经拥有的碎片 + 提升花费的碎片
    /// </summary>
    public int sumCount
    {
        get
        {
            // Example: at level 3 with 5 shards this is 5 plus the lvneed of levels 1 and 2 from
            // the upgrade table.
            int value = count;
            value += StaticRoleLvup.GetSumCountByLevel(level);
            return value;
        }
    }
    #endregion

    #region 精力
    /// <summary>
    /// 精力恢复所需时间(s)
    /// </summary>
    public static int StaRecoverTime
    {
        get
        {
            return GlobalParms.GetInt("role_sta_recover");
        }
    }

    /// <summary>
    /// 初始精力
    /// </summary>
    private int DefaultSta
    {
        get
        {
            return GetInt("energy");
        }
    }

    /// <summary>
    /// 当角色到达5级时额外增加的精力
    /// </summary>
    private int StaAddLv5
    {
        get
        {
            return GlobalParms.GetInt("role_sta_add_lv5");
        }
    }

    /// <summary>
    /// 当角色到达10级时额外增加的精力
    /// </summary>
    private int StaAddLv10
    {
        get
        {
            return GlobalParms.GetInt("role_sta_add_lv10");
        }
    }

    /// <summary>
    /// 最大精力限制
    /// </summary>
    public int MaxSta
    {
        get;
        private set;
    }

    public delegate void DelOnRefresh(ModelRole m);
    public delegate void DelOnTime(double time);

    /// <summary>
    /// 精力数据改变后的回调
    /// </summary>
    public DelOnRefresh eventOnRefresh;

    /// <summary>
    /// Static, so one subscriber hears the upgrades of every role.
    /// </summary>
    public static DelOnRefresh eventOnUpgrade;

    /// <summary>
    /// 角色精力恢复相关事件
    /// </summary>
    public DelOnTime eventOnStaminaTime;

    /// <summary>
    /// 角色的精力
    /// </summary>
    private int mStamina = 3;
    public int stamina
    {
        get
        {
            return mStamina;
        }
        private set
        {
            // The clamp uses GetMaxSta for the current level rather than the stored MaxSta; adding
            // 5 to 2 with a max of 3 gives 3, and going below 0 gives 0.
            value = Mathf.Clamp(value, 0, GetMaxSta());
            mStamina = value;
            // Only a role placed on a floor triggers that floor's RefreshEvent.
            if (modelFloor != null)
            {
                modelFloor.RefreshEvent();
            }
        }
    }
    /// <summary>
    /// 上一次使用精力的时间
    /// </summary>
    public long lastUseStaTime
    {
        get;
        private set;
    }
    #endregion

    /// <summary>
    /// 第二构造函数, 用以初始化敌人的数据
    /// </summary>
    /// <param name="id"></param>
    /// <param name="count"></param>
    public ModelRole(int id, int count, bool setToEnemy)
    {
        // IsEnemy is set before SetTemplateID so that the skill model created there skips the
        // player-only skill setup.
        IsEnemy = setToEnemy;
        SetTemplateID(id);
        // An enemy's sub-models are built at level 1 and then receive the count as level through
        // the level setter; its shard count keeps the default of 1.
        if (IsEnemy)
        {
            //count 作为敌人等级使用
            level = count;
        }
        else
        {
            this.count = count;
            // Stamina starts at the template's energy value, written straight to the field, so no
            // clamp or floor refresh runs.
            mStamina = DefaultSta;
        }
    }

    /// <summary>
    /// 初始化已经拥有的角色数据
    /// 特定格式
    /// </summary>
    public ModelRole(string localData)
    {
        Reload(localData);
    }

    /// <summary>
    /// 按照存储格式读取角色数据
    /// </summary>
    public void Reload(string localData)
    {
        // Layout is attribution|id|level|count|stamina|lastUseStaTime with an optional seventh
        // hasRole field; a six-field string keeps hasRole as the count setter left it, which is
        // true when count is above 0.
        string[] datas = localData.Split('|');
        int index = -1;
        attribution = int.Parse(datas[++index]);
        int id = int.Parse(datas[++index]);
        level = int.Parse(datas[++index]);
        count = int.Parse(datas[++index]);
        // The template must be set before stamina, because the stamina clamp reads the template's
        // energy value through GetMaxSta.
        SetTemplateID(id);
        stamina = int.Parse(datas[++index]);
        lastUseStaTime = long.Parse(datas[++index]);
        index++;
        if (index < datas.Length)
        {
            hasRole = bool.Parse(datas[index]);
        }
    }

    /// <summary>
    /// 设置模板并同步各子模板数据
    /// </summary>
    public override void SetTemplateID(int id)
    {
        // The charm model takes this role's templateID and level, the skill model its level, the
        // upgrade model uses the level as its row id, and the teammate model uses the join column;
        // each is created on the first call and refreshed on later ones.
        base.SetTemplateID(id);
        if (modelJoin == null)
        {
            modelJoin = new ModelRoleJoin(joinId);
        }
        else
        {
            modelJoin.SetTemplateID(joinId);
        }
        if (modelLvdmg == null)
        {
            modelLvdmg = new ModelRoleLvdmg(this);
        }
        else
        {
            modelLvdmg.Reload(this);
        }
        if (modelLvskill == null)
        {
            modelLvskill = new ModelRoleLvskill(this);
        }
        else
        {
            modelLvskill.Reload(this);
        }
        if (modelLvup == null)
        {
            modelLvup = new ModelRoleLvup(quality, level);
        }
        else
        {
            modelLvup.SetLevel(level);
        }
        // MaxSta is recomputed last, once the template's energy value and the sub-models are in
        // place.
        MaxSta = GetMaxSta();
    }

    /// <summary>
    /// 角色名称
    /// </summary>
    public string roleName
    {
        get
        {
            return GetStr("Name");
        }
    }

    public string Info
    {
        get
        {
            return GetStr("Info");
        }
    }

    /// <summary>
    /// 性别, 1-男, 2-女
    /// </summary>
    public int sex
    {
        get
        {
            return GetInt("sex");
        }
    }
    /// <summary>
    /// 队友position
    /// </summary>
    public int joinId
    {
        get
        {
            return GetInt("join");
        }
    }

    /// <summary>
    /// 品质
    /// </summary>
    public int quality
    {
        get
        {
            return GetInt("quality");
        }
    }

    /// <summary>
    /// 爱好篮球(0-3), 是舞种职业, 并非最终
    /// </summary>
    public int interest
    {
        get
        {
            return GetInt("interest");
        }
    }

    /// <summary>
    /// 首次开发楼栋解锁
    /// </summary>
    public int building
    {
        get
        {
            return GetInt("building");
        }
    }

    #region 描述
    public string SexDesc
    {
        get
        {
            int id = 600089;
            // Sex 2 selects a different localization id; any other value uses the first one.
            if (sex == 2)
            {
                id = 600090;
            }

            return Singleton<Localization>.instance.GetString(id);
        }
    }

    public string InterestDesc
    {
        get
        {
            return StaticAchievementDance.GetDanceDesc(interest);
        }
    }

    /// <summary>
    /// 品质描述, 白红蓝
    /// </summary>
    public string DescQuality
    {
        get
        {
            // The id is offset by quality; for example, quality 1 reads 600091.
            int id = quality;
            return Localization.GetStr(600090 + id);
        }
    }

    #endregion

    /// <summary>
    /// 当前魅力影响百分比, 加成百分比
    /// </summary>
    public float percentForQua
    {
        get
        {
            // The table percent is divided by 100 and never goes below 0, so 15 gives 0.15.
            return StaticRoleLvqadd.GetFactor(quality, level);
        }
    }


    /// <summary>
    /// 当前最终加成魅力, 最终会同步至 ModelFloor 调用其 charmAdd
    /// </summary>
    public int curCharm
    {
        get
        {
            return modelLvdmg.FinalCharm;
        }
    }

    /// <summary>
    /// 当前等级的基础魅力, 不会考虑技能加成
    /// </summary>
    public int sampleCharm
    {
        get
        {
            return modelLvdmg.Charm;
        }
    }

    #region 升级
    /// <summary>
    /// 当前是否已升至最大等级, 技能上限由该方法控制
    /// </summary>
    public bool IsMaxLevel()
    {
        return modelLvup.IsMaxLevel();
    }

    /// <summary>
    /// 当前是否有足够的碎片进行升级
    /// </summary>
    public bool HasCountToUpgrade()
    {
        // Example: a needCount of 10 with 12 shards allows an upgrade unless the role is already
        // at its maximum level.
        return !IsMaxLevel() && count >= modelLvup.needCount;
    }

    public int GetMaxSta()
    {
        // Bonuses stack, so at level 10 or above both the level-5 and the level-10 amounts are
        // added to the template energy.
        int staMax = DefaultSta;
        if (level >= 5)
        {
            staMax += StaAddLv5;
        }
        if (level >= 10)
        {
            staMax += StaAddLv10;
        }
        return staMax;
    }
    /// <summary>
    /// 角色在满足升级条件后手动升级
    /// </summary>
    public void Upgrade()
    {
        // needCount is read before the level rises, so the cost is the one for the current level;
        // this method checks neither shards nor maximum level, and callers use HasCountToUpgrade
        // first.
        count -= modelLvup.needCount;
        // The level setter pushes the new level to the charm, skill and upgrade models.
        level++;

        int staMax = GetMaxSta();
        // Crossing level 5 or 10 raises the maximum, and the current stamina gets the same
        // increase; for example, a max going from 3 to 5 turns stamina 1 into 3.
        if (staMax != MaxSta)
        {
            // 最大精力变动, 每 5 级提升一次精力
            AddStamina(staMax - MaxSta);
            MaxSta = staMax;
        }

        RefreshEvent();

        if (eventOnUpgrade != null)
        {
            eventOnUpgrade(this);
        }
    }
    #endregion

    #region 外部调用的各种刷新方法
    public void AddCount(int count)
    {
        this.count += count;
        RefreshEvent();
    }

    /// <summary>
    /// 增加体力, 正负数都可以
    /// </summary>
    /// <param name="sta"></param>
    public void AddStamina(int sta)
    {
        // 增加精力
        if (sta < 0 && stamina == MaxSta)
        {
            // Spending from a full bar starts the recovery clock now; spending while already below
            // max leaves the running clock alone, so time already earned is kept.
            SetLastStaTime();
        }
        stamina += sta;
    }
    /// <summary>
    /// 记录最后一次消耗体力时间
    /// </summary>
    private void SetLastStaTime()
    {
        // Stored as returned by TimeManager.GetCurTime; UpdateStaRecover converts it with
        // TimeManager.GetDateTime and writes DateTime ticks back.
        lastUseStaTime = TimeManager.GetCurTime();
    }
    private void RefreshEvent()
    {
        if (eventOnRefresh != null)
        {
            eventOnRefresh(this);
        }
    }
    #endregion

    /// <summary>
    /// 输出本地化string
    /// </summary>
    public string ToSaveStr()
    {
        // Field order must match Reload; hasRole is written as True or False, which bool.Parse
        // reads back.
        string localData = attribution + "|" + templateID + "|" + level + "|" + count + "|" + stamina + "|" + lastUseStaTime + "|" + hasRole;
        return localData;
    }

    /// <summary>
    /// 装修楼层是添加
    /// </summary>
    /// <param name="floorIndex"></param>
    public void SetPos(int floorIndex)
    {
        attribution = floorIndex;
    }

    /// <summary>
    /// 是否已解锁
    /// (1)玩家角色允许检查 PVPData.instance.hasPVPRoles;
    /// 因为PVPData中的Data只会对玩家的数据生效
    /// 之前逻辑这里需要传递参数来判断数据是来自于玩家还是敌人
    /// (2)敌人角色参考关卡数据需要角色预设表的结构印证
    /// </summary>
    public bool IsUnlock()
    {
        // Roles already in the owned list are unlocked; otherwise a non-zero building column is
        // compared with the highest developed building count, and zero defers to PVP data.
        if (LocalString<RoleData, ED_Role>.instance.hasRoles.Contains(this))
        {
            return true;
        }

        if (building != 0)
        {
            return LocalString<FloorData, E_Floor>.instance.highUnlockBuildCount >= building;
        }
        else
        {
            return LocalString<PVPData, ED_PvpData>.instance.IsUnlockRole(templateID);
        }
    }

    /// <summary>
    /// 解锁显示的头部文字
    /// </summary>
    /// <returns></returns>
    public string GetUnlockMain()
    {
        string value = string.Empty;
        // A non-zero building column gives fixed text around the building number; otherwise PVP
        // data supplies the text, with true asking for the heading.
        if (building != 0)
        {
            value = building + "号楼";
        }
        else
        {
            value = LocalString<PVPData, ED_PvpData>.instance.GetUnlockText(templateID, true);
        }
        return value;
    }

    /// <summary>
    /// 解锁显示的描述文字
    /// </summary>
    /// <returns></returns>
    public string GetUnlockText()
    {
        string value = string.Empty;
        if (building != 0)
        {
            value = "首次开发" + building + "号楼解锁";
        }
        else
        {
            value = LocalString<PVPData, ED_PvpData>.instance.GetUnlockText(templateID, false);
        }
        return value;
    }

    /// <summary>
    /// 是否已经解锁
    /// </summary>
    public bool HasRole()
    {
        return hasRole;
    }

    /// <summary>
    /// 是否持有碎片
    /// </summary>
    /// <returns></returns>
    public bool HasCount()
    {
        return count > 0;
    }

    /// <summary>
    /// 技能是否能够激活
    /// 依靠楼层是否已解锁
    /// -1 表示尚未放置
    /// </summary>
    public bool IsEnableSkill()
    {
        // Unplaced roles have no floor, so checking -1 first keeps modelFloor from being null
        // below.
        if (mAtt == -1)
        {
            return false;
        }
        return modelFloor.IsUnlock();
    }

    /// <summary>
    /// 检查技能数据
    /// 改变角色等级, 更改角色位置的时候应该检查技能数据
    /// </summary>
    public void CheckSkill()
    {
        if (modelLvskill != null)
        {
            modelLvskill.CheckSkill();
        }
    }

    /// <summary>
    /// 判定精力恢复
    /// </summary>
    public void UpdateStaRecover()
    {
        // Example with a 600 s period, max 3, stamina 0 and 1500 s elapsed: one point is added and
        // the clock moves 600 s forward, leaving 900 s; the recursive call adds another and leaves
        // 300 s; that call then stops with stamina 2. Listeners of eventOnStaminaTime get each
        // elapsed time, and 0 when the bar fills.
        if (stamina < MaxSta)
        {
            // 应产生加体力事件
            double time = TimeManager.GetDiffTimeSecond(lastUseStaTime);
            RefreshStaminaTime(time);

            if (time >= StaRecoverTime)
            {
                AddStamina(1);
                if (stamina < MaxSta)
                {
                    // 补上精力恢复所耗费的时间
                    DateTime dateTime = TimeManager.GetDateTime(lastUseStaTime);
                    // Advancing by exactly one period, instead of resetting to now, keeps the
                    // leftover seconds toward the next point.
                    dateTime = dateTime.AddSeconds(StaRecoverTime);
                    lastUseStaTime = dateTime.Ticks;
                    UpdateStaRecover();
                    RefreshEvent();
                }
                else
                {
                    RefreshStaminaTime(0);
                }
            }
        }
    }
    /// <summary>
    /// 主动更新精力恢复时间
    /// </summary>
    private void RefreshStaminaTime(double time)
    {
        if (eventOnStaminaTime != null)
        {
            eventOnStaminaTime(time);
        }
    }

    /// <summary>
    /// 虚假检查, 仅仅用于开发测试精力
    /// </summary>
    /// <param name="min"></param>
    public void RecoverStaTime(int min)
    {
        // Moving the last-use time back by min minutes makes the recovery check behave as if that
        // much time had passed.
        DateTime dateTime = TimeManager.GetDateTime(lastUseStaTime);
        dateTime = dateTime.AddMinutes(-min);
        lastUseStaTime = dateTime.Ticks;
        UpdateStaRecover();
    }

    /// <summary>
    /// 文本显示品阶加成
    /// </summary>
    public string GetPercentForQua(bool canUpgrade)
    {
        // canUpgrade adds the increase at the next level to the text.
        if (!canUpgrade)
        {
            return StaticRoleLvqadd.GetDesc(quality, level);
        }
        else
        {
            return StaticRoleLvqadd.GetDescAddValue(quality, level);
        }
    }

    /// <summary>
    /// 清空该角色
    /// </summary>
    public void ClearData()
    {
        // Attribution is reset first, which removes a registered global skill because an unplaced
        // role cannot enable it; level is reset before MaxSta so the level-1 maximum is used, and
        // stamina is set after that.
        attribution = -1;
        level = 1;
        MaxSta = GetMaxSta();
        count = 0;
        stamina = DefaultSta;
        lastUseStaTime = TimeManager.GetCurTime();
        // Setting count to 0 does not clear hasRole, so it is reset explicitly.
        hasRole = false;
    }
}
