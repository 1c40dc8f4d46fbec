/*
 * Holds one enemy's HP and cash drop, and the static per-level tables they come from. Below level
 * 11, drop data comes from ModelDrop templates; higher levels and all HP come from seeded
 * dictionaries that are extended one level at a time by recurrences, with curLevelNum marking how
 * far they are filled. Refresh extends every table when the level changes, InitData then fixes an
 * instance's HP and drop list, and UnHP lowers HP and raises eventOnHp. Boss cash and boss HP also
 * scale by multipliers, one per level modulo 5, that move up and down between fixed bounds each
 * time the code advances them.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

/// <summary>
/// 敌人数据
/// </summary>
public class ModelEnemy
{

    /// <summary>
    /// 现金基础生成量
    /// </summary>
    static Dictionary<int, BasicValue>  dropNormal = new Dictionary<int, BasicValue>()
    {
        { 11 , new BasicValue(4) },
        { 12 , new BasicValue(6) },
        { 13 , new BasicValue(9) },
    };
    /// <summary>
    /// 初始配置，头目生成倍数
    /// </summary>
    static Dictionary<int,float> dictDropBossParams = new Dictionary<int, float>()
    {
        {0, 8.50f},     //朗伯恩
        {1, 1.50f},     //郊区
        {2, 3.00f},     //安格里斯
        {3, 5.00f},     //弗雷拉
        {4, 8.00f},     //威尔斯
    };

    /// <summary>
    /// 每次头目现金倍数的变化量
    /// </summary>
    static Dictionary<int, float> dictAddDropParams = new Dictionary<int, float>() 
    {
        {0, 0.0125f},     //朗伯恩
        {1, 0.0125f},     //郊区
        {2, 0.0125f},     //安格里斯
        {3, 0.25f},       //弗雷拉
        {4, 0.0125f},     //威尔斯
    };
    /// <summary>
    /// 初始是否加成
    /// </summary>
    static Dictionary<int, bool> dictIsAddBossParams = new Dictionary<int, bool>() 
    {
        {0, true},
        {1, true},
        {2, true},
        {3, true},
        {4, true},
    };
    /// <summary>
    /// 初始配置，头目生成后最低变化值
    /// </summary>
    static Dictionary<int,float> dictDropBossFloatMin = new Dictionary<int,float>() 
    {
        {0, 8.00f},     //朗伯恩
        {1, 1.40f},     //郊区
        {2, 2.90f},     //安格里斯
        {3, 5.00f},     //弗雷拉
        {4, 7.50f},     //威尔斯
    };
    /// <summary>
    /// 初始配置，头目生成后最高变化值
    /// </summary>
    static Dictionary<int, float> dictDropBossFloatMax = new Dictionary<int, float>() 
    {
        {0, 9.00f},     //朗伯恩
        {1, 1.80f},     //郊区
        {2, 3.40f},     //安格里斯
        {3, 6.00f},     //弗雷拉
        {4, 8.50f},     //威尔斯
    };


    /// <summary>
    /// 胖子掉落出现几率
    /// </summary>
    public static float box_apr { get { 
        // Example: a box_apr of 10 with a buff value of 0.2 gives 12; ClacDrop passes the result
        // to KMTools.OddsByFloat.
        int box = GlobalParms.GetInt("box_apr" );
        return box * (1 + BuffModelManager.GetValue(BuffType.奖励订单的刷新几率));
    } }

    #region 现金掉落信息

    /// <summary>
    /// 是否为胖子订单
    /// </summary>
    public bool isBoxDrop { get; private set; }

    /// <summary>
    /// 当前掉落列表
    /// </summary>
    public List<BasicValue> curDrop = new List<BasicValue>();
    /// <summary>
    /// 上次掉落是否为胖子订单
    /// </summary>
    bool isBoxDropByLast = false;

    /// <summary>
    /// The lists built here hold equal entries, so the sum is the first entry times the count, e.g.
    /// 6 entries of 2 make 12; an empty list gives a default BasicValue.
    /// </summary>
    public BasicValue curDropSum
    { get {
        if (curDrop.Count > 0)
        {
            return curDrop[0] * curDrop.Count;
        }        
        return new BasicValue();
    } }

    /// <summary>
    /// 计算当前掉落
    /// </summary>
    List<BasicValue> ClacDrop(bool isBoss)
    {
        // Sets isBoxDrop and curDrop, which UIEnemyGetDropInfo reads when the enemy is created.
        List<BasicValue> list = new List<BasicValue>();
        isBoxDrop = false;
        if (isBoss)
        {
            list = GetDropListByBoss();
        }
        else {
            // A box drop is only possible past level box_not_apr and after more than five finished
            // levels.
            if (ZenveRix.LocalInt<LevelData, E_LevelData>.instance.GetData(E_LevelData.CurLevel) > GlobalParms.GetInt("box_not_apr") 
            && ZenveRix.LocalString<StatisticsData, E_Statistic>.instance.GetInt(E_Statistic.FinishedLevelCount) > 5 )
            {

                // isBoxDropByLast blocks two box drops in a row: after one, the next call reaching
                // this check takes the normal list and clears the flag.
                if (!isBoxDropByLast && KMTools.OddsByFloat(box_apr))
                {
                    isBoxDropByLast = true;
                    list = GetDropListByBox();
                    isBoxDrop = true;
                }
                else {
                    list = GetDropList();
                    isBoxDropByLast = false;
                }
            }
            else
            {
                list = GetDropList();
                isBoxDropByLast = false;
            }

        }
        curDrop = list;
        return list;
    }

    public static List<BasicValue> GetDropList()
    {
        List<BasicValue> list = new List<BasicValue>();
        int levelNum = LevelData.GetLevelNum();        
        int dropCount;
        if (levelNum < 11)
        {
            ModelDrop data = new ModelDrop();
            data.SetTemplateID(levelNum);
            dropCount = data.GetDropCountNormal();
        }
        else
        {
            // Random.Range with ints leaves out the max, so the count runs from min to max minus
            // one, then grows by one every five levels up to normal_coinAddLimit; e.g. level 23
            // with min 5, max 8 and a limit of 10 gives 5 to 7, plus 4.
            dropCount = Random.Range(GlobalParms.GetInt("normal_coin_count_min"), GlobalParms.GetInt("normal_coin_count_max"));
            int add = Mathf.Min(levelNum / 5, GlobalParms.GetInt("normal_coinAddLimit"));
            dropCount += add;
        }

        // The total from GetDrop is split into equal parts, one list entry per coin.
        BasicValue allDrop = GetDrop(levelNum) * (1.0f /dropCount );
        for (int i = 0; i < dropCount; i++)
        {
            list.Add(allDrop );
        }
        return list;
    }

    /// <summary>
    /// Same count rule as the level 11 and above branch of GetDropList, but used here for every
    /// level.
    /// </summary>
    static int GetNormalDropCount()
    {
        int levelNum = LevelData.GetLevelNum();
        int dropCount = Random.Range(GlobalParms.GetInt("normal_coin_count_min"), GlobalParms.GetInt("normal_coin_count_max"));
        int add = Mathf.Min(levelNum / 5, GlobalParms.GetInt("normal_coinAddLimit"));
        dropCount += add;
        return dropCount;
    }

    public static List<BasicValue> GetDropListByBox()
    {               
        int levelNum = LevelData.GetLevelNum();

        BasicValue allDrop = GetDropByBox(levelNum);
        List<BasicValue> list = new List<BasicValue>();
        // A box drop spreads its total over three times the normal coin count.
        int count = GetNormalDropCount() * 3;
        allDrop /= count;
        for (int i = 0; i < count; i++)
        {
            list.Add(allDrop);
        }
        return list;
    }
    public static List<BasicValue> GetDropListByBoss()
    {
        List<BasicValue> list = new List<BasicValue>();
        int levelNum = LevelData.GetLevelNum();
        // While fewer than six levels are finished, levels below 3 give four coins of 5 and level
        // 3 gives six coins of 20, with no buffs; other levels fall through to the general rule.
        if (ZenveRix.LocalString<StatisticsData, E_Statistic>.instance.GetInt(E_Statistic.FinishedLevelCount) < 6)
        {
            if (levelNum < 3)
            {
                for (int i = 0; i < 4; i++)
                {
                    list.Add(new BasicValue(5));
                }
                return list;
            }
            else if (levelNum < 4)
            {
                for (int i = 0; i < 6; i++)
                {
                    list.Add(new BasicValue(20));
                }
                return list;
            }
        }
        BasicValue allDrop = GetDropByBoss(levelNum);
        int dropCount;

        if (levelNum < 11)
        {
            ModelDrop data = new ModelDrop();
            data.SetTemplateID(levelNum);
            dropCount = data.GetDropCountBoss();
        }
        else
        {
            dropCount = Random.Range(GlobalParms.GetInt("normal_coin_count_min"), GlobalParms.GetInt("normal_coin_count_max"));
            int add = Mathf.Min(levelNum / 5, GlobalParms.GetInt("normal_coinAddLimit"));
            dropCount += add;

            // For level 11 and above a boss drops twice the normal coin count.
            dropCount *= 2;
        }
        

        // bvOne already carries the buffs and boss scaling applied in GetDropByBoss.
        BasicValue bvOne = allDrop *  ( 1.0f / dropCount );

        for (int i = 0; i < dropCount; i++)
        {
            list.Add(bvOne);
        }
        return list;
    }

   

    /// <summary>
    /// 获取等级的直接基础掉落
    /// </summary>
    public static BasicValue GetDrop(int levelNum)
    {
        // Below level 11 the base is value times count over 3, so multiplying by 3 here gives
        // value times count. The buff sum is applied only when positive, e.g. 0.5 gives ×1.5,
        // while a negative sum is left out.
        BasicValue value = GetDropBaseDataByLevel(levelNum) * 3f;
        float factor = GetDropFactor();
        if (factor > 0)
        {
            value = value * (1.0f + factor);
        }

        return value;
    }

    public static BasicValue GetDropByOffline(int levelNum)
    {
        // Same as GetDrop, but the offline buff replaces the online one.
        BasicValue value = GetDropBaseDataByLevel(levelNum) * 3f;
        float factor = GetDropOffLineFactor();
        if (factor > 0)
        {
            value = value * (1.0f + factor);
        }

        return value;
    }


    /// <summary>
    /// 获取等级的跳跃基础掉落
    /// </summary>
    public static BasicValue GetNormalDrop(int levelNum)
    {
       return GetDropBaseDataByLevel(levelNum) * 3f;
    }

    /// <summary>
    /// 获取指定等级当前应该的预期基础掉落
    /// </summary>
    static BasicValue GetDropBaseDataByLevel(int levelNum)
    {
        // For level 11 and up, the dropNormal cache is read first; a missing level above
        // curLevelNum is built by ClacDropByLevel, and any other missing level is logged and gives
        // a default BasicValue.
        if (levelNum < 11)
        {
            ModelDrop data = new ModelDrop();
            data.SetTemplateID(levelNum);
            return data.GetDropValueNormal() * (float)data.GetDropCountNormal() / 3.0f;
        }
        else
        {
            if (dropNormal.ContainsKey(levelNum))
            {
                return dropNormal[levelNum];
            }

            else if (curLevelNum < levelNum)
            {
                return ClacDropByLevel(curLevelNum, levelNum);
            }

            Debug.LogError("calc error!!!  " + levelNum);
            return new BasicValue();
        }     
    }

    /// <summary>
    /// 根据等级关系生成掉落关系列表
    /// </summary>
    static BasicValue ClacDropByLevel(int startLevel, int toLevel)
    {
        // Below 11 this returns the template's per-coin value and stores nothing; Refresh can
        // reach this branch but discards the result.
        if (toLevel < 11)
        {

            ModelDrop data = new ModelDrop();
            data.SetTemplateID(toLevel);
            return data.GetDropValueNormal();
        }

        if (toLevel < 14)
        {
            return dropNormal[toLevel];
        }
        // A lower level (set back by hand or by another save) was filled on the way up.
        if (startLevel >= toLevel)
        {
            return dropNormal[toLevel];
        }

        // The seeds end at 13, so building starts no lower than level 14.
        if (startLevel < 13)
        {
            startLevel = 13;
        }
        startLevel += 1;

        // Each step stores one level as twice the level below minus the level three below, then
        // recurses until toLevel exists: from the seeds 4, 6 and 9, level 14 is 2×9−4=14, level 15
        // is 2×14−6=22 and level 16 is 2×22−9=35.
        BasicValue newDrop = dropNormal[startLevel - 1] * 2.0f - dropNormal[startLevel - 3];
        AddDropToNormal(startLevel, newDrop);

        return ClacDropByLevel(startLevel, toLevel);
    }

    static void AddDropToNormal(int level, BasicValue drop)
    {
        // Keeps the first value stored for a level, so building that level again never replaces
        // it.
        if (!dropNormal.ContainsKey(level))
        {
            dropNormal.Add(level, drop);
        }
    }

    #region 胖子数据

    /// <summary>
    /// 获取指定等级胖子掉落量
    /// </summary>
    public static BasicValue GetDropByBox(int level)
    {

        float lower = GlobalParms.GetFloat("box_drop_lower");
        float upper = GlobalParms.GetFloat("box_drop_upper");

        // Example: a base of 10 and a random factor of 0.5 give 10×0.5×30 = 150 before the box
        // buffs.
        BasicValue value = GetDropBaseDataByLevel(level) * Random.Range(lower, upper) * 30;
        float factor = GetDropFactorByBox();
        if (factor > 0)
        {
            value = value * (1.0f + factor);
        }

        return value;
    }

    #endregion

    #region 头目现金获取数据

    /// <summary>
    /// 获取指定等级头目现金产出
    /// </summary>
    public static BasicValue GetBossDrop(int level)
    {
        if (level < 11)
        {
            ModelDrop data = new ModelDrop();
            data.SetTemplateID(level);
            return data.GetDropValueBoss() * (float)data.GetDropCountBoss();
        }
        else {
            // Each call moves the multiplier for level % 5 by one step, so calling again for the
            // same level can give a different result; GetBossDropDontCalc reads the multiplier
            // without moving it.
            int index = level % 5;
            float addValue = dictAddDropParams[index];
            // The multiplier rises by its step until it passes the max, is clamped and turns to
            // falling, then falls until it passes the min, is clamped and rises again; for index 3
            // it goes 5.25, 5.50, 5.75, 6.00, then 6.25 is clamped to 6.00, and the next call
            // gives 5.75.
            if (!dictIsAddBossParams[index])
            {

                dictDropBossParams[index] -= addValue;
                if (dictDropBossParams[index] < dictDropBossFloatMin[index] )
                {
                    dictDropBossParams[index] = dictDropBossFloatMin[index];
                    dictIsAddBossParams[index] = true;
                }
            }
            else
            {
                dictDropBossParams[index] += addValue;
                if (dictDropBossParams[index] >  dictDropBossFloatMax[index])
                {
                    dictDropBossParams[index] = dictDropBossFloatMax[index];
                    dictIsAddBossParams[index] = false;
                }
            }            
            return GetBossDropDontCalc(level);

        }       
    }


    public static BasicValue GetBossDropDontCalc(int level)
    {
        if (level < 11)
        {
            ModelDrop data = new ModelDrop();
            data.SetTemplateID(level);
            return data.GetDropValueBoss() * (float)data.GetDropCountBoss();
        }
        else
        {
            int index = level % 5;
            // Boss cash for level 11 and up is the unbuffed normal drop times the current
            // multiplier: level 14 stores 14, so GetNormalDrop gives 42, and with the index 4
            // multiplier at 8.00 this returns 336.
            BasicValue value = GetNormalDrop(level) * dictDropBossParams[index];
            return value;
        }
    }


    /// <summary>
    /// 获取指定等级头目掉落量
    /// </summary>
    public static BasicValue GetDropByBoss(int level)
    {
        BasicValue value = GetBossDrop(level);
        // The boss factor adds the level's GetGRByFlowLevel value and the boss buff to the normal
        // cash factor; as in GetDrop, it is applied only when positive.
        float factor =  GetDropFactorByBoss();
        if (factor > 0)
        {
            value = value * (1.0f + factor );
        }

        return value;
    }

    #endregion

    #region 基础数据调整计算

    public static float GetDropFactor( )
    {
        float factor = BuffModelManager.GetValue(BuffType.现金掉落量);
        factor += BuffModelManager.GetValue(BuffType.在线现金获取量);
        return factor;
    }


    public static float GetDropOffLineFactor()
    {
        float factor = BuffModelManager.GetValue(BuffType.现金掉落量);
        factor += BuffModelManager.GetValue(BuffType.离线现金获取量);
        return factor;
    }

    public static float GetDropFactorByBoss()
    {
        float factor = GetDropFactor();
        factor += ZenveRix.LocalInt<LevelData, E_LevelData>.instance.GetGRByFlowLevel();
        factor += BuffModelManager.GetValue(BuffType.超级订单时的现金掉落量);
        return factor;
    }

    public static float GetDropFactorByBox()
    {
        float factor = GetDropFactor();
        float boxFactor = BuffModelManager.GetValue(BuffType.奖励订单的现金掉落量);
        factor += boxFactor;
        return factor;
    }

    #endregion
    #endregion

    #region 血量数据

    /// <summary>
    /// 当前血量
    /// </summary>
    public BasicValue curHP { get; private set; }
    /// <summary>
    /// 当前最大血量
    /// </summary>
    public BasicValue maxHP { get; private set; }
    /// <summary>
    /// 扣血
    /// </summary>
    public void UnHP(BasicValue   hp)
    {
        // If curHP does not cover the damage, HP becomes 0 instead of going below it.
        BasicValue value = hp;
        if (!curHP.isEnough(new BasicValue(value)))
        {
            curHP = new BasicValue(0);
        }
        else {
            curHP -= value;
        }

        // When isEnough reports that curHP covers maxHP, HP is set to maxHP, so it stays at or
        // below the max.
        if (curHP.isEnough(maxHP))
        {
            curHP = maxHP;
        }
        // Handlers get the new HP, the max HP and the amount passed in.
        if (eventOnHp != null)
        {
            eventOnHp(curHP, maxHP, value);
        }
    }

    #endregion

    #region 敌人数据初始
    /// <summary>
    /// 初始化值
    /// </summary>
    public virtual void InitData(bool isBoss = false )
    {
        // HP comes from the normal or boss table for the current level and is turned into a new
        // BasicValue from its string form.
        string hpStr = string.Empty;
        if (isBoss)
        {
            hpStr = GetBossHPByLevel(LevelData.GetLevelNum()).ToString();
        }
        else
        {
            hpStr = GetHPByLevel(LevelData.GetLevelNum()).ToString();
        }

        BasicValue hp = new BasicValue(hpStr);
        // The drop list is chosen here, before any boss HP scaling, and does not depend on HP.
        ClacDrop(isBoss);
        if (isBoss)
        {
            // Boss HP is scaled by 1 plus the level's GetGRByFlowLevel value minus the boss-demand
            // buff, so it can shrink; e.g. 0.3 and 0.1 give ×1.2, and a sum of exactly 0 leaves HP
            // unchanged.
            float hpFactor = ZenveRix.LocalInt<LevelData, E_LevelData>.instance.GetGRByFlowLevel();
            hpFactor -= BuffModelManager.GetValue(BuffType.超级订单需求总量);
            if (hpFactor != 0)
            {
                hp = hp * (1.0f + hpFactor);
            }
        }

        InitData(hp, isBoss);
    }
    public void InitData( BasicValue hp , bool isBoss )
    {

        // Current and max HP start equal.
        curHP = hp;
        maxHP = hp;
    }
    #endregion

    #region 静态管理类

    //每关普通敌人的血量
    protected static int HPByLevel = 0;

    /// <summary>
    /// Last level Refresh processed; tables are filled up to it, lookups above it extend them on
    /// demand, and lookups at or below it must find a stored entry.
    /// </summary>
    protected static int curLevelNum = 0;

    public delegate void DelOnHp(BasicValue cur,BasicValue max,BasicValue change);
    public DelOnHp eventOnHp;

    /// <summary>
    /// Seed HP for levels 1 to 3; ClacHPByNextLevel adds the later levels.
    /// </summary>
    static Dictionary<int, BasicValue> dictNormal_HP = new Dictionary<int, BasicValue>()
    {
        { 1 , new BasicValue(8) },
        { 2 , new BasicValue(13) },
        { 3 , new BasicValue(20) },
    };

    /// <summary>
    /// Seed boss HP for keys 0 to 4; from level 5 on, boss HP is normal HP times a multiplier from
    /// dictBossHpParams.
    /// </summary>
    static Dictionary<int, BasicValue> dictBossHP = new Dictionary<int, BasicValue>()
    {
        { 0 , new BasicValue(960) },    //0 重载
        { 1 , new BasicValue(24)},      //郊区
        { 2 , new BasicValue(78)},      //安格里斯
        { 3 , new BasicValue(200)},     //弗雷拉
        { 4 , new BasicValue(465)},     //威尔斯
    };

    /// <summary>
    /// Boss HP multiplier for each value of level % 5; these values change as new levels are built.
    /// </summary>
    static Dictionary<int, float> dictBossHpParams = new Dictionary<int, float>()
    {
        { 0 , 20},      //重载
        { 1 , 3 },      //郊区
        { 2 , 6 },      //安格里斯
        { 3 , 10 },     //弗雷拉
        { 4 , 15 },     //威尔斯
    };

    static Dictionary<int, float> dictAddHpParams = new Dictionary<int, float>()
    {
        {0, 0.1467f},     //重载
        {1, 0.00203f},     //郊区
        {2, 0.004815f},     //安格里斯
        {3, 0.007462f},       //弗雷拉
        {4, 0.01095f},     //威尔斯
    };
    /// <summary>
    /// Direction flags for the HP multipliers; false means falling, so every multiplier starts by
    /// going down.
    /// </summary>
    static Dictionary<int, bool> dictIsAddHpParams = new Dictionary<int, bool>()
    {
        {0, false},     //重载
        {1, false},     //郊区
        {2, false},     //安格里斯
        {3, false},     //弗雷拉
        {4, false},     //威尔斯
    };

    static Dictionary<int, float> dictBossHpFloatMin = new Dictionary<int, float>()
    {
        {0, 19.6f},     //重载
        {1, 2.92f},     //郊区
        {2, 5.87f},     //安格里斯
        {3, 9.79f},     //弗雷拉
        {4, 14.7f},     //威尔斯
    };

    static Dictionary<int, float> dictBossHpFloatMax = new Dictionary<int, float>()
    {
        {0, 20.4f},   //重载
        {1, 3.08f},   //郊区
        {2, 6.13f},   //安格里斯
        {3, 10.21f},  //弗雷拉
        {4, 15.30f},  //威尔斯
    };


    /// <summary>
    /// 刷新单例
    /// </summary>
    public static void Refresh()
    {
        // Only a change of level does any work. Each table is extended from the old curLevelNum to
        // the new level, normal HP before boss HP, which reads it, and curLevelNum is updated last
        // so every Clac call starts from the old level. Moving to a lower level adds nothing,
        // since the stored entries are returned.
        int level = LevelData.GetLevelNum();
        if (curLevelNum != level)
        {
            ClacDropByLevel(curLevelNum, level);
            ClacHPByNextLevel(curLevelNum, level);
            ClacBossHPByNextLevel(curLevelNum, level);
            curLevelNum = level;
        }
    }

    /// <summary>
    /// 获取普通敌人血量数据
    /// </summary>
    public static BasicValue GetHPByLevel( int levelNum)
    {
        // Same lookup order as GetDropBaseDataByLevel: cache first, then build upward, else log
        // and return a default.
        if (dictNormal_HP.ContainsKey(levelNum))
        {
            return dictNormal_HP[levelNum];
        }

        else if (curLevelNum < levelNum)
        {
            return ClacHPByNextLevel(curLevelNum,levelNum);
        }

        Debug.LogError("calc error!!!  " + levelNum);
        return new BasicValue();
    }


    static BasicValue ClacHPByNextLevel(int startLevel , int toLevel)
    {
        if (toLevel < 4)
        {
            return dictNormal_HP[toLevel];
        }
        // Levels 1 to 3 are seeded, so a start below them begins at 3.
        if (startLevel < 3)
        {
            startLevel = 3;
        }
        if (startLevel >= toLevel)
        {
            return dictNormal_HP[toLevel];
        }

        startLevel += 1;

        // Each level is twice the level below minus the level three below, minus 1: level 4 is
        // 2×20−8−1=31, level 5 is 2×31−13−1=48 and level 6 is 2×48−20−1=75.
        BasicValue newHpOffset = dictNormal_HP[startLevel - 1] * 2.0f - dictNormal_HP[startLevel - 3] - new BasicValue(1);

        BasicValue preHp = newHpOffset;
        // Each call adds one level and recurses, so the depth equals the number of levels built.
        AddHpToDict(startLevel, preHp);

        return ClacHPByNextLevel(startLevel, toLevel);
    }

    static void AddHpToDict(int level,BasicValue hp)
    {
        if (!dictNormal_HP.ContainsKey(level))
        {
            dictNormal_HP.Add(level, hp);
        }
    }

    static void AddBossHpToDict(int level, BasicValue hp)
    {
        if (!dictBossHP.ContainsKey(level))
        {
            dictBossHP.Add(level, hp);
        }
    }

    /// <summary>
    /// 获取Boss血量
    /// </summary>
    public static BasicValue GetBossHPByLevel(int levelNum)
    {
        if (dictBossHP.ContainsKey(levelNum))
        {
            return dictBossHP[levelNum];
        }

        else if (curLevelNum < levelNum)
        {
            return ClacBossHPByNextLevel(curLevelNum,levelNum);
        }

        Debug.LogError("calc error!!!  " + levelNum);
        return new BasicValue();
    }


    static BasicValue ClacBossHPByNextLevel(int startLevel, int toLevel)
    {
        if (toLevel < 5)
        {
            return dictBossHP[toLevel];
        }

        // Only a start of 0 jumps to 4; a start of 1 to 3 walks through seeded levels, moving
        // their multipliers without replacing the stored HP.
        if (startLevel == 0)
        {
            startLevel = 4;
        }
        if (startLevel >= toLevel)
        {
            return dictBossHP[toLevel];
        }

        startLevel += 1;

        // The multiplier for this level's index moves one step, falling first, and turns at the
        // min and max in the same way as the boss cash multiplier.
        int index = startLevel % 5;
        float addValue = dictAddHpParams[index];
        if (!dictIsAddHpParams[index])
        {
            addValue = -addValue;
            dictBossHpParams[index] += addValue;
            if (dictBossHpParams[index] < dictBossHpFloatMin[index])
            {
                dictBossHpParams[index] = dictBossHpFloatMin[index];
                dictIsAddHpParams[index] = true;
            }
        }
        else
        {
            dictBossHpParams[index] += addValue;
            if (dictBossHpParams[index] > dictBossHpFloatMax[index])
            {
                dictBossHpParams[index] = dictBossHpFloatMax[index];
                dictIsAddHpParams[index] = false;
            }
        }




        // Example on the first build: level 5 uses index 0, whose multiplier drops from 20 to
        // 19.8533, so boss HP is 48×19.8533, about 953.
        BasicValue newBossHp = GetHPByLevel(startLevel) * dictBossHpParams[index];

        AddBossHpToDict(startLevel, newBossHp);
        return ClacBossHPByNextLevel(startLevel, toLevel);
    }

    #endregion 
}
