/*
 * Holds role-related game rules. It subscribes to battle, timer and hero events to apply passive
 * skill effects on clicks, QTE hits and crits, and it ticks stamina recovery for owned roles. It
 * also checks and performs role upgrades paid with reborn coin. A successful UpgradeRole saves
 * data and then raises eventOnUpgrade for listeners such as the upgrade effect controller; editor
 * context-menu commands add role counts for testing.
 */
using System.Collections.Generic;
using UnityEngine;

public class RoleManager : Singleton<RoleManager>
{
    public delegate void DelOnUpgrade();
    /// <summary>
    /// Static, so listeners subscribe without an instance; UpgradeRole invokes it only after a
    /// successful, saved upgrade.
    /// </summary>
    public static DelOnUpgrade eventOnUpgrade;
    /// <summary>
    /// Counts normal clicks while the matching skill is held and the bonus skill is not active.
    /// </summary>
    int paramTrigger700108;
    int TriggerCount700108 = 5;
    /// <summary>
    /// A single static skill object is added when the click count triggers and removed on a crit;
    /// its value is set just before each add.
    /// </summary>
    static ModelPassiveSkill skill700005By700108 = new ModelPassiveSkill(700005, 0);
    private void Start()
    {
        BattleManager.eventOnQTE += OnQTEClick;
        BattleManager.eventOnNormal += OnNormalClick;
        TimeManager.eventOnTimming += TimeCount;
        Hero.eventOnCrit += OnCrit;
    }

    private void OnDestroy()
    {
        BattleManager.eventOnQTE -= OnQTEClick;
        BattleManager.eventOnNormal -= OnNormalClick;
        TimeManager.eventOnTimming -= TimeCount;
        Hero.eventOnCrit -= OnCrit;
    }
    /// <summary>
    /// Each timer tick lets every owned role recover stamina; the add amount is not used.
    /// </summary>
    void TimeCount(float add)
    {
        for (int i = 0; i < RoleData.instance.hasRoles.Count; i++)
        {
            RoleData.instance.hasRoles[i].UpdateStaRecover();
        }
    }
    void OnQTEClick()
    {
        ModelPassiveSkill sk = BuffModelManager.GetSkill(BuffType.超级订单时找到突破口时获得n金币);
        if (sk != null)
        {
            // Drops gold equal to the skill's value at the QTE click position.
            DropCtrl.Draw(DropType.Gold, sk .Value, 1, Singleton<QTEManager>.instance.clickPos);
            Debug.Log("超级订单时找到突破口时获得n金币 " + sk.Value);
        }
    }
    void OnNormalClick()
    {
        ModelPassiveSkill sk = BuffModelManager.GetSkill(BuffType.掉落现金);
        if (sk != null)
        {
            ModelRole testRole = RoleData.instance.GetRole(110001);
            if (testRole.modelFloor != null && testRole.modelFloor.IsUnlock())
            {
                Vector3 pos = FloorViewCtrl.instance.GetFloorView(testRole.modelFloor).transform.position;
                pos.y += 1;
                // Gold drops on every fourth tap (TapCount 4, 8, 12 and so on), one unit above the
                // floor of role 110001.
                if (BattleManager.TapCount>=4&& BattleManager.TapCount % 4==0)
                {
                    DropCtrl.Draw(DropType.Gold, sk.Value, 1, pos);
                }
            }
        }

        sk = BuffModelManager.GetSkill(BuffType.每5次主动点击提升双倍产能几率直至双倍产能);
        // Counting pauses while the bonus skill is active. Example: clicks 1 to 5 add the bonus at
        // 5; after a crit removes it, counting resumes and the next add comes at 10.
        if (!BuffModelManager.ContainSkill(skill700005By700108))
        {
            if (sk != null)
            {
                paramTrigger700108++;
                if (paramTrigger700108 >= TriggerCount700108 && paramTrigger700108 % TriggerCount700108 == 0)
                {
                    skill700005By700108.SetValue( sk.addValue);
                    BuffModelManager.AddPassiveSkill(skill700005By700108);

                }
            }
        }
    }

    /// <summary>
    /// A crit ends the bonus that OnNormalClick added.
    /// </summary>
    void OnCrit()
    {
        if (BuffModelManager.ContainSkill(skill700005By700108))
        {
            BuffModelManager.RemovePassiveSkill(skill700005By700108);
        }
    }

    /// <summary>
    /// Runs the same three checks as UpgradeRole, without toasts or side effects.
    /// </summary>
    public bool CanUpgradeRole(ModelRole m)
    {
        //检查 等级，前置条件，金钱
        if (m.IsMaxLevel())
        {
            return false;
        }
        if (!m.HasCountToUpgrade())
        {
            return false;
        }
        if (HeroData.instance.rebornCoin >= new BasicValue(m.modelLvup.GetCostStr()))
        {
            return true;
        }
        return false;
    }
    public bool UpgradeRole(ModelRole m)
    {
        //检查 等级，前置条件，金钱
        if (m.IsMaxLevel())
        {
            ToastManager.Show("你已经满级了");
            return false;
        }
        if (!m.HasCountToUpgrade())
        {
            ToastManager.Show("前置卡牌数量不够");
            return false;
        }
        if (HeroData.instance.rebornCoin < new BasicValue(m.modelLvup.GetCostStr()))
        {
            ToastManager.Show("融资币不够");
            return false;
        }
        // The cost is parsed from the level-up cost string and subtracted by adding its negation;
        // the role upgrades before both data sets and the statistics are saved.
        HeroData.instance.AddBasicValue(E_HeroAttribute.RebornCoin, -new BasicValue(m.modelLvup.GetCostStr()));
        m.Upgrade();
        HeroData.instance.SaveData();
        RoleData.instance.SaveData();
        StatisticsData.instance.AddInt(E_Statistic.BuyInRebornCount, 1);
        StatisticsData.instance.SaveData();
        // Raised last, after saving, so it fires only for completed upgrades.
        if (eventOnUpgrade != null)
        {
            eventOnUpgrade();
        }
        return true;
    }
    #region -GM-
    [ContextMenu("增加当前所有已经解锁的角色")]
    void GMUnlockRoleCount()
    {
        // Adds one of each open role that is already unlocked; GMUnlockAllRoleCount does the same
        // without the unlock check.
        List<ModelRole> list = RoleData.instance.openRoles;
        foreach (ModelRole m in list)
        {
            if (m.IsUnlock())
            {
                RoleData.instance.AddRoleCount(m, 1);
            }
        }
    }
    [ContextMenu("解锁所有角色")]
    void GMUnlockAllRoleCount()
    {
        List<ModelRole> list = RoleData.instance.openRoles;
        foreach (ModelRole m in list)
        {
            RoleData.instance.AddRoleCount(m, 1);
        }
    }
    [SerializeField]
    public int TestId = 110002;
    [SerializeField]
    public int TestCount = 2;
    [ContextMenu("添加数量角色")]
    void GMAddRoleCount()
    {
        // Adds TestCount of role TestId, and does nothing when no such role exists.
        ModelRole model = RoleData.instance.GetRole(TestId);
        if (model != null)
        {
            RoleData.instance.AddRoleCount(model, TestCount);
        }
    }
    #endregion

    #region -Api-
    public void KMDebug()
    {
        Debug.Log(" ---------时间++----------", this.gameObject);
    }
    public void KMEditor()
    {
        Debug.Log(" ---------KMEditor----------", this.gameObject);
    }
    #endregion
}
