/*
 * Wraps one versus-skill template row and tracks a level for it, from which it derives the current
 * skill value, the next upgrade cost and whether an upgrade is affordable. Level-dependent figures
 * are computed on each read from template fields such as "unlock", "add", "Cost", "Rising" and
 * "RiseParm", so they always match the current level. A ModelPassiveSkill built in the constructor
 * carries the value for description and icon display. Reload is what pushes a new level's value
 * into that skill.
 */
using UnityEngine;

public class ModelVersusSkill : ModelBase<StaticVersusSkill>
{
    #region
    private int mLv;
    public ModelPassiveSkill modelSkill;
    /// <summary>
    /// SetTemplateID must run first because every property here reads the template, and level must
    /// be set before the skill is built because Value depends on it.
    /// </summary>
    public ModelVersusSkill( int id, int Level )
    {
        SetTemplateID( id );
        level = Level;
        modelSkill = new ModelPassiveSkill( skillId, Value );
        // An iconres of "0" selects the skill's default icon instead of a named resource.
        if( iconres != "0" )
        {
            modelSkill.SetIconRes( iconres );
        }
        else
        {
            modelSkill.SetIconToDefault();
        }
    }
    #endregion
    #region properties
    public string Name
    {
        get{ return GetStr( "name" ); }
    }
    public int level
    {
        get { return mLv; }
        // Levels above "lvmax" are clamped to it, but there is no lower bound, so negative input
        // is stored as is.
        private set
        {
            if( value > MaxLevel )
            {
                value = MaxLevel;
            }
            if( value != mLv )
            {
                mLv = value;
            }
        }
    }        
    private int MaxLevel
    {
        get { return GetInt( "lvmax" ); }
    }
    private int defaultCost
    {
        get { return GetInt( "Cost" ); }
    }

    /// <summary>
    /// 当前这个技能的值
    /// </summary>
    public float Value
    {
        // Level 1 gives the "unlock" value, and each level above that adds "add" once, e.g. unlock
        // 5, add 2, level 3 gives 5 + 2 + 2 = 9.
        get
        {
            if( level == 0 )
            {
                return 0;
            }
            float cur = initValue;
            for( int i = 2; i <= level; i++ )
            {
                cur += UpgradeValue;
            }
            return cur;
        }
    }

    public int Cost
    {
        // A maxed skill costs 0, and level 0 costs the base cost. Otherwise the cost is base × (1
        // + Rising/100 × (level−1)) × (1 + (level−1)/RiseParm), rounded. For example, base 100,
        // Rising 10, RiseParm 5, level 3 gives 100 × 1.2 × 1.4 = 168.
        get
        {
            if( level >= MaxLevel )
            {
                return 0;
            }                        
            if( level == 0 )
            {
                return defaultCost;
            }
            
            float c = defaultCost;
            c *= ( 1 + Rising / 100 * ( level - 1 ) ) * ( 1 + ( level - 1 ) / RiseParm );
            return Mathf.RoundToInt( c );
        }
    }

    public int Diamond
    {
        get { return GetInt( "diamond" ); }
    }

    public int skillId
    {
        get { return GetInt( "Skillid" ); }
    }
    private float initValue
    {
        get { return GetFloat( "unlock" ); }
    }
    public float UpgradeValue
    {
        get { return GetFloat( "add" ); }
    }
    private float Rising
    {
        get { return GetFloat( "Rising" ); }
    }
    private float RiseParm
    {
        get { return GetFloat( "RiseParm" ); }
    }
    public bool IsShow
    {
        get { return GetInt( "isShow" ) == 0 ? false : true; }
    }

    public string Desc
    {
        get
        {
            // At level 0 the description previews the first-level value, and after that it uses
            // whatever value the skill already holds.
            if( level == 0 )
            {
                return modelSkill.GetDesc( initValue );
            }    
            return modelSkill.GetDesc();
        }
    }
    public string UpgradeDesc
    {
        get
        {            
            return modelSkill.GetDesc( UpgradeValue );
        }
    }

    public bool IsMaxLevel
    {
        get { return level >= MaxLevel; }
    }
    string iconres { get { return GetStr( "iconres" ); } }
    #endregion

    #region

    /// <summary>
    /// Only this path copies the new Value into modelSkill, so the skill's own value stays tied to
    /// the last reload.
    /// </summary>
    public void Reload( int level )
    {
        this.level = level;
        modelSkill.SetValue( Value );
    }
    /// <summary>
    /// This changes only the level, goes through the clamp, and leaves modelSkill's value
    /// untouched.
    /// </summary>
    public void AddLevel()
    {
        level++;
    }

    public bool HasRebornCoinToUpgrade()
    {
        return ZenveRix.LocalString<HeroData, E_HeroAttribute>.instance.rebornCoin >= new BasicValue( this.Cost );
    }
    public bool HasRedFlowerToUpgrade()
    {
        return ZenveRix.LocalString<HeroData, E_HeroAttribute>.instance.Diamond >= Diamond;
    }

    /// <summary>
    /// A level-0 or maxed skill can never upgrade, and otherwise either currency being enough is
    /// sufficient.
    /// </summary>
    public bool CanUpgrade()
    {
        if( level == 0 || IsMaxLevel )
        {
            return false;
        }
        return HasRebornCoinToUpgrade() || HasRedFlowerToUpgrade();
    }
    #endregion
}
