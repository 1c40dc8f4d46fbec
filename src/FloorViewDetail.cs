/*
 * Fills one floor's detail panel, its text and buttons, from a ModelFloor. It is a serializable
 * plain class, so its fields are wired in the inspector of whichever component holds it. Refresh
 * shows either the unlocked details (level, damage, speed, and upgrade costs and gains for 1, 10
 * and 100 levels) or the locked name and cost. CheckUnlockOrUpgrade then picks which button is
 * shown, and RefreshButtonEnable enables the buttons that the player's gold can pay for.
 */
using UnityEngine;
using ZenveRix;

[System.Serializable]
public class FloorViewDetail
{

    [SerializeField]
    TextMesh txtName;           //没解锁时
    [SerializeField]
    TextMesh txtDesc;           //解锁时 -描述
    [SerializeField]
    TextMesh txtLevel;
    [SerializeField]
    TextMesh txtDamage;
    [SerializeField]
    TextMesh txtSpeed;          //产生一次的时间
    [SerializeField]
    TextMesh txtDamageForSpeed; //伤害/时间

    [SerializeField]
    TextMesh txtUnlockCost;     //未解锁的
    [SerializeField]
    SpriteButtonColor goUnlockSkill;    //绑定技能按键
    [SerializeField]
    TextMesh txtUnlockSkill;            //绑定技能数值

    [SerializeField]
    SpriteButtonColor goUpgrade;       //升级按键
    [SerializeField]
    SpriteButtonColor goUpgrade10;     //升级按键		--		暂未使用
    [SerializeField]
    SpriteButtonColor goUpgrade100;    //升级按键		--		暂未使用
    [SerializeField]
    TextMesh txtUpgradeCost;        //升级花费
    [SerializeField]
    TextMesh txtUpgradeCost10;      //升级花费		--		暂未使用
    [SerializeField]
    TextMesh txtUpgradeCost100;     //升级花费		--		暂未使用
    [SerializeField]
    TextMesh txtUpgradeAddDps;      //升级收益
    [SerializeField]
    TextMesh txtUpgradeAddDps10;      //升级收益	--		暂未使用
    [SerializeField]
    TextMesh txtUpgradeAddDps100;   //升级收益		--		暂未使用
    
    [SerializeField]
    GameObject goDetail;
    [SerializeField]
    GameObject goLock;

    ModelFloor model;
    /// <summary>
    /// Lets the first Refresh hide the 10x and 100x upgrade buttons once; later refreshes leave
    /// them as SetUpgradeActive last set them.
    /// </summary>
    bool isInit;

    public void Refresh(ModelFloor m)
    {
        model = m;
        // With a null model nothing is drawn, but the one-time hiding below still runs.
        if (model != null)
        {
            if (m.IsUnlock())
            {
                if (goDetail)
                {
                    goDetail.SetActive(true);
                }

                if (goLock)
                {
                    goLock.SetActive(false);
                }

                // Every text is null-checked, so a panel may leave any of them unassigned.
                if (txtDesc)
                {
                    txtDesc.text = m.modelRes.Desc;
                }

                if (txtLevel)
                {
                    txtLevel.text = m.Level + "";
                }
                if (txtDamage)
                {
                    txtDamage.text = m.GetFinalDamage().ToString();
                }
                if (txtSpeed)
                {
                    txtSpeed.text = KMTools.RoundToDecimal(m.Speed, 1) + "s";
                }

                if (txtDamageForSpeed)
                {
                    // Despite its name, dps holds the speed rounded to one decimal, so the text
                    // reads final damage per that many seconds.
                    float dps=KMTools.RoundToDecimal(m.Speed,1);
                    txtDamageForSpeed.text = m.GetFinalDamage() + "产能" + "/" + dps + "s";
                }

                if (txtUpgradeCost)
                {
                    txtUpgradeCost.text = m.bvUpgrade1.ToString();
                }

                if (txtUpgradeCost10)
                {
                    txtUpgradeCost10.text = m.bvUpgrade10.ToString();
                }

                if (txtUpgradeCost100)
                {
                    txtUpgradeCost100.text = m.bvUpgrade100.ToString();
                }

                if (txtUnlockSkill)
                {
                    txtUnlockSkill.text = m.bvUpgradeSkill.ToString();
                }

                if (txtUpgradeAddDps)
                {
                    txtUpgradeAddDps.text = "+" + m.GetDamageAdditional(1);
                }

                if (txtUpgradeAddDps10)
                {
                    txtUpgradeAddDps10.text = "+" + m.GetDamageAdditional(10);
                }

                if (txtUpgradeAddDps100)
                {
                    txtUpgradeAddDps100.text = "+" + m.GetDamageAdditional(100);
                }

                // Only unlocked floors choose between the upgrade button and the skill-unlock
                // button.
                CheckUnlockOrUpgrade();
            }
            else
            {
                if (goDetail)
                {
                    goDetail.SetActive(false);
                }

                if (goLock)
                {
                    goLock.SetActive(true);
                }

                if (txtName)
                {
                    txtName.text = m.modelRes.Name;
                }

                if (txtUnlockCost)
                {
                    txtUnlockCost.text = m.StrCost;
                }
            }



            // Runs for locked floors too, comparing gold with the upgrade costs stored on the
            // model.
            RefreshButtonEnable();
        }

        if (!isInit)
        {
            SetUpgradeActive(false);
            isInit = true;
        }
    }

    /// <summary>
    /// 解锁技能按钮
    /// </summary>
    public void CheckUnlockOrUpgrade()
    {
        if (model != null)
        {
            // When both buttons are assigned, exactly one is shown: skill unlock when it is
            // needed, otherwise upgrade.
            bool needUnlock = model.NeedUnlockSkill();

            if (goUpgrade)
            {
                goUpgrade.SetActive(!needUnlock);
            }

            if (goUnlockSkill)
            {
                goUnlockSkill.SetActive(needUnlock);
            }
        }
    }

    /// <summary>
    /// 设置多次升级按钮的状态
    /// </summary>
    /// <param name="active"></param>
    public void SetUpgradeActive(bool active)
    {
        if (goUpgrade10)
        {
            goUpgrade10.SetActive(active);
        }

        if (goUpgrade100)
        {
            goUpgrade100.SetActive(active);
        }
    }

    public void RefreshButtonEnable()
    {
        // Each button is enabled when gold is at least its cost. The costs come from model, so
        // Refresh must have set one first.
        BasicValue myGold = ZenveRix.LocalString<HeroData, E_HeroAttribute>.instance.Gold;

        goUpgrade100.SetEnable(myGold >= model.bvUpgrade100);
        goUpgrade10.SetEnable(myGold >= model.bvUpgrade10);
        goUpgrade.SetEnable(myGold >= model.bvUpgrade1);
        goUnlockSkill.SetEnable(myGold >= model.bvUpgradeSkill);
    }
}
