/*
 * Carries out player actions on floors: unlocking buildings and floors, levelling up and unlocking
 * skills. Each action checks gold, deducts it, changes FloorData and saves. Every frame, Update
 * drives automatic attacks from each unlocked floor that has no open case and whose attack timer
 * is ready, and drops gold for one role skill type. Buff changes of the listed types make every
 * unlocked floor refresh. AutoAtkSpeed is rewritten with the total floor damage after changes that
 * alter it.
 */
using UnityEngine;

public class FloorManager : Singleton<FloorManager>
{
    public delegate void DelOnUnlockBuild(int index);

    public delegate void DelUpgradeFloor(int addLv);

    public static DelUpgradeFloor eventOnUpgrade = null;

    public static DelOnUnlockBuild eventOnUnlockBuild;

    /// <summary>
    /// Set to the requested building on every UnlockBuild call, including calls that fail.
    /// </summary>
    public static int unlockBuildIndex = 0;

    #region KMProperty

    public System.Collections.Generic.List<ModelFloor> units
    {
        get
        {
            return ZenveRix.LocalString<FloorData, E_Floor>.instance.units;
        }
    }

    public static ModelFloor lastUpgradeFloor
    {
        get;
        private set;
    }

    #endregion
    #region InitAndGameFlow

    protected override void Init()
    {
        base.Init();
        if (ZenveRix.LocalString<FloorData, E_Floor>.instance != null)
        {

        }

        if (ZenveRix.LocalString<RoleData, ED_Role>.instance != null)
        {

        }
    }

    /// <summary>
    /// Subscribed in Start and removed in OnDestroy because the event is static.
    /// </summary>
    void Start()
    {
        BuffModelManager.eventOnValue += RefreshAllFloor;
    }



    void OnDestroy()
    {
        BuffModelManager.eventOnValue -= RefreshAllFloor;
    }

    void RefreshAllFloor(BuffType tp, float value, BasicValue bv)
    {
        // Only these buff types trigger a refresh; all others are ignored.
        if (tp == BuffType.所有楼层产能 || tp == BuffType.总产能 || tp == BuffType.所有楼房的效率 || tp == BuffType.所有楼层的升级花费 || tp == BuffType.当前楼房产能 || tp == BuffType.所有角色魅力 || tp==BuffType.在线时总产能初始值)
        {
            for (int i = 0; i < units.Count; i++)
            {
                if (units[i].IsUnlock())
                {
                    units[i].RefreshEvent();
                }
            }
        }
    }

   

    void Update()
    {
        // Stops at the first locked floor, since floors unlock in order. A floor with an open case
        // skips attacking until the case is cleared.
        for (int i = 0; i < units.Count; i++)
        {
            if (units[i].IsUnlock())
            {
                if (!units[i].HasCase() && units[i].UpdateAttack())
                {
                    // The timer is reset before the attack is applied, so one ready state yields
                    // one attack.
                    units[i].ResetAtkTime();
                    BattleManager.instance.AutoAttack(units[i].GetFinalDamage());

                    ModelRole r = units[i].modelRole;
                    if (r != null)
                    {
                        if (r.modelLvskill.skill.buffType == BuffType.楼层每产出一次获得n金币)
                        {
                            BasicValue bv = r.modelLvskill.skill.Value;
                           
                            if (bv > 0)
                            {
                                var pos = FloorViewCtrl.instance.GetFloorView(units[i]).transform.position;

                                // The gold drop appears one unit above the floor's view.
                                pos.y++;

                                DropCtrl.Draw(DropType.Gold, bv, 1, pos);
                            }

                        }
                    }
                }
            }
            else
            {
                break;
            }
        }
    }

    #endregion

    public BasicValue GetAtkAdditional()
    {
        BasicValue bv = new BasicValue();
        bv += ZenveRix.LocalString<FloorData, E_Floor>.instance.Damage;

        return bv;
    }

    public bool UnlockBuild(int buildIndex)
    {
        unlockBuildIndex = buildIndex;

        BasicValue cost = StaticJson<StaticFloorFound>.Instance().GetCost(buildIndex);
        // Gold is checked before the building index, so a wrong index combined with too little
        // gold shows the cash message.
        if (ZenveRix.LocalString<HeroData, E_HeroAttribute>.instance.Gold < cost)
        {
            ToastManager.Show("现金不足");
            return false;
        }
        else if (ZenveRix.LocalString<FloorData, E_Floor>.instance.needUnlockBuildIndex != buildIndex)
        {
            ToastManager.Show("当前楼层无法解锁");
            return false;
        }
        else
        {
            // Progress is advanced before gold is deducted, and both are saved together.
            ZenveRix.LocalString<FloorData, E_Floor>.instance.UnlockBuild();
            ZenveRix.LocalString<HeroData, E_HeroAttribute>.instance.AddBasicValue(E_HeroAttribute.Gold, -cost);
            ZenveRix.LocalString<HeroData, E_HeroAttribute>.instance.SaveData();
            ZenveRix.LocalString<FloorData, E_Floor>.instance.SaveData();

            if (eventOnUnlockBuild != null)
            {
                eventOnUnlockBuild(buildIndex);
            }

            return true;
        }
    }

    public bool UnlockFloor(ModelFloor m = null)
    {
        // Passing null targets the next floor to unlock; any other floor is refused, so floors can
        // only be unlocked in order.
        if (m == null)
        {
            m = ZenveRix.LocalString<FloorData, E_Floor>.instance.needUnlockFloor;
        }

        if (m != ZenveRix.LocalString<FloorData, E_Floor>.instance.needUnlockFloor)
        {
            ToastManager.Show("前置楼层未解锁");
            return false;
        }

        if (!ZenveRix.LocalString<FloorData, E_Floor>.instance.CanUnlockFloor())
        {
            ToastManager.Show("现金不足");
            return false;
        }

        ZenveRix.SoundManager.PlaySound("Floor_Building", Vector3.zero);

        // The cost is read from m, which the check above has already matched to needUnlockFloor,
        // before FloorData advances.
        ZenveRix.LocalString<HeroData, E_HeroAttribute>.instance.AddBasicValue(E_HeroAttribute.Gold, -new BasicValue(m.StrCost));

        ZenveRix.LocalString<FloorData, E_Floor>.instance.UnlockFloor();
        ZenveRix.LocalString<FloorData, E_Floor>.instance.SaveData();
        ZenveRix.LocalString<HeroData, E_HeroAttribute>.instance.SaveData();
        ZenveRix.LocalString<RoleData, ED_Role>.instance.SaveData();


        int highFloorIndex = ZenveRix.LocalString<StatisticsData, E_Statistic>.instance.GetInt(E_Statistic.FloorHightCount);
        int curFloorIndex = ZenveRix.LocalString<FloorData, E_Floor>.instance.needUnlockIndex;
        // The floor record and AutoAtkSpeed are rewritten only when this unlock sets a new highest
        // floor count.
        if (highFloorIndex < curFloorIndex)
        {
            ZenveRix.LocalString<StatisticsData, E_Statistic>.instance.SetData(E_Statistic.FloorHightCount, curFloorIndex.ToString());
            ZenveRix.LocalString<StatisticsData, E_Statistic>.instance.SetData(E_Statistic.AutoAtkSpeed, GetAtkAdditional().ToString());
        }

        return true;
    }

    public bool LevelUp(ModelFloor m, int addLevel)
    {
        // The cost covers all addLevel levels at once; nothing changes if gold is short.
        BasicValue cost = m.GetUpgradeCost(addLevel);
        if (ZenveRix.LocalString<HeroData, E_HeroAttribute>.instance.Gold < cost)
        {
            ToastManager.Show("现金不足");
            return false;
        }

        ZenveRix.LocalString<HeroData, E_HeroAttribute>.instance.AddBasicValue(E_HeroAttribute.Gold, -cost);

        m.LevelUp(addLevel);
        lastUpgradeFloor = m;
        ZenveRix.SoundManager.PlaySound("Floor_LevelUp", transform.position);
        if (eventOnUpgrade != null)
        {
            eventOnUpgrade(addLevel);
        }

        ZenveRix.LocalString<StatisticsData, E_Statistic>.instance.AddInt(E_Statistic.FloorLevelUpCount, addLevel);
        ZenveRix.LocalString<StatisticsData, E_Statistic>.instance.SetData(E_Statistic.AutoAtkSpeed, GetAtkAdditional().ToString());
        // The level-sum record only ever rises.
        int highSum = ZenveRix.LocalString<StatisticsData, E_Statistic>.instance.GetInt(E_Statistic.FloorLevelHighSum);
        int curSum = ZenveRix.LocalString<FloorData, E_Floor>.instance.GetLevelSum();
        if (highSum < curSum)
        {
            ZenveRix.LocalString<StatisticsData, E_Statistic>.instance.SetData(E_Statistic.FloorLevelHighSum, curSum.ToString());
        }

        ZenveRix.LocalString<StatisticsData, E_Statistic>.instance.SaveData();

        ZenveRix.LocalString<FloorData, E_Floor>.instance.SaveData();
        ZenveRix.LocalString<HeroData, E_HeroAttribute>.instance.SaveData();
        return true;
    }

    public bool UnlockSkill(ModelFloor m)
    {
        // The skill condition is checked before gold, so an unmet condition shows its own message
        // even when gold is also short.
        if (!m.CanUnlockSkill())
        {
            ToastManager.Show("未达到条件");
            return false;
        }

        BasicValue cost = m.GetSkillCost();
        if (ZenveRix.LocalString<HeroData, E_HeroAttribute>.instance.Gold < cost)
        {
            ToastManager.Show("现金不足");
            return false;
        }

        ZenveRix.SoundManager.PlaySound("Floor_LevelUp", transform.position);
        ZenveRix.LocalString<HeroData, E_HeroAttribute>.instance.AddBasicValue(E_HeroAttribute.Gold, -cost);
        m.UnlockSkill();
        ZenveRix.LocalString<FloorData, E_Floor>.instance.SaveData();
        ZenveRix.LocalString<HeroData, E_HeroAttribute>.instance.SaveData();
        // AutoAtkSpeed is rewritten with the total floor damage from GetAtkAdditional.
        ZenveRix.LocalString<StatisticsData, E_Statistic>.instance.SetData(E_Statistic.AutoAtkSpeed, GetAtkAdditional().ToString());
        return true;
    }
}
