/*
 * Stores the player's level progress as persisted integers keyed by E_LevelData, with CurLevel
 * starting at 1 and every other key at 0. Finishing a level advances CurLevel up to the max_level
 * parameter, clears the stage counter and failure flag, and saves. Rebirth resets level, stage,
 * flow index and SubStage. The number of stages per level is LEVEL_STAGE minus SubStage plus a
 * buff value.
 */
using UnityEngine;
using ZenveRix;

/// <summary>
/// 关卡数据
/// </summary>
public class LevelData : LocalInt<LevelData, E_LevelData>
{
    const int LEVEL_STAGE = 10;
    // 分线-------------------------
    static int subStage
    {
        get
        {
            return LocalInt<LevelData, E_LevelData>.instance.GetData(E_LevelData.SubStage);
        }
        set
        {
            LocalInt<LevelData, E_LevelData>.instance.SetData(E_LevelData.SubStage, value);
        }
    }
    // ----------------------------------------

    public static float BOSS_LIFE_TIME
    {
        get
        {
            float tpNum = GlobalParms.GetFloat("boss_life_time");
            return tpNum;
        }
    }

    protected override int GetDefaultValue(E_LevelData e)
    {
        int value = 0;
        switch (e)
        {
            case E_LevelData.CurLevel:
                value = 1;
                break;
        }
        return value;
    }
    public void FinishedLevel()
    {
        // 累加Hard
        int levelCount = GetLevelNum();
        // At max_level the level stops rising, but the stage reset and save still run.
        if (levelCount < GlobalParms.GetInt("max_level"))
        {
            AddData(E_LevelData.CurLevel, 1);
        }   

        SetData(E_LevelData.LevelStage, 0);
        SetData(E_LevelData.IsFailed, 0);
        ModelEnemy.Refresh();
        SaveData();
        // FinishedLevelCount only grows, recording the highest level finished.
        if(StatisticsData.instance.GetInt(E_Statistic.FinishedLevelCount)< GetLevelNum())
        {
            StatisticsData.instance.SetData(E_Statistic.FinishedLevelCount, GetLevelNum().ToString());
            StatisticsData.instance.SaveData();
        }

        //第一次解锁
        if (GetData(E_LevelData.IsFirstReachToLevel) == 0 
            && GetLevelNum() >= GlobalParms.GetInt("rune_start_level"))
        {
            // Set once the level reaches rune_start_level; neither this method nor Reborn clears
            // it.
            SetData(E_LevelData.IsFirstReachToLevel, 1);
        }
    }

    public void Failed()
    {
        SetData(E_LevelData.IsFailed, 1);

        SaveData();
    }

    public void EnterBossLevel()
    {
        SetData(E_LevelData.LastFlowLevel, GetFlowLevel());
    }

    public static int GetLevelNum()
    {
        return LocalInt<LevelData, E_LevelData>.instance.GetData(E_LevelData.CurLevel);
    }

    public static int GetStageNum()
    {
        return LocalInt<LevelData, E_LevelData>.instance.GetData(E_LevelData.LevelStage);
    }

    public static int StageCount()
    {
        int parm = (int)BuffModelManager.GetValue(BuffType.到达超级订单前普通订单数);
        // E.g. SubStage 3 and a buff of 2 give 10 - 3 + 2 = 9 stages.
        return LEVEL_STAGE - subStage + parm;
    }

    public static bool IsStageClear()
    {
        return LocalInt<LevelData, E_LevelData>.instance.GetData(E_LevelData.LevelStage) >= StageCount();
    }

    // 设置关数
    public static void SetStage(int stage)
    {
        // Stores 10 minus stage, clamped to 0..9, so StageCount before buffs equals stage for 1 to
        // 10. Stage 4 stores 6 and yields 4. Stage 0 clamps to 9 and yields 1. Stage 12 clamps to
        // 0 and yields 10.
        subStage = LEVEL_STAGE - stage;
        subStage =  Mathf.Clamp(subStage, 0, LEVEL_STAGE-1);
    }

    public static void SubStage()
    {
        // Each call raises SubStage by one, cutting StageCount by one.
        subStage++;
        int stage = LocalInt<LevelData, E_LevelData>.instance.GetData(E_LevelData.LevelStage);
        LocalInt<LevelData, E_LevelData>.instance.SetData(E_LevelData.LevelStage, stage);
    }

    // 转生数据
    public static void Reborn()
    {
        LocalInt<LevelData, E_LevelData>.instance.SetData(E_LevelData.CurLevel, 1);
        LocalInt<LevelData, E_LevelData>.instance.SetData(E_LevelData.LevelStage, 0);
        LocalInt<LevelData, E_LevelData>.instance.SetData(E_LevelData.CurFlowIndex, 0);
        LocalInt<LevelData, E_LevelData>.instance.SetData(E_LevelData.SubStage, 0);
    }

    int GetFlowLevel()
    {
        int level = GetLevelNum();
        int unit = GlobalParms.GetInt("match_normal_silver");
        // E.g. with a unit of 5, levels 5 and 10 return 1 while level 7 returns 0.
        if (level >= unit && level % unit == 0)
        {
            return 1;
        }
        return 0;
    }

    public float GetGRByFlowLevel()
    {
        int level = GetFlowLevel();
        float parm = 1f;
        switch (level)
        {
            case 0:
                // The parameters are percentages: a value of 120 gives a factor of 1.2.
                parm = GlobalParms.GetInt("match_para_bronze")/100f;
                break;
            case 1: // SILVER
                parm = GlobalParms.GetInt("match_para_silver")/100f;
                break;
            case 2: // GOLD
                parm = GlobalParms.GetInt("match_para_gold") / 100f;
                break;
        }
        return parm;
    }

    private BasicValue mgValue;
    private int preLevel5 = -1;
    public BasicValue GetCoinDropByBossLevel5()
    {
        // 5关boss掉落
        int levelNow = GetPerBossLevel5();
        // The boss drop is recomputed only when the five-level bracket changes; preLevel5 starting
        // at -1 forces the first lookup.
        if (preLevel5 != levelNow)
        {
            preLevel5 = levelNow;
            mgValue = ModelEnemy.GetBossDrop(GetPerBossLevel5());
        }
        return mgValue;
    }

    public int GetPerBossLevel5()
    {
        int levelNow = GetLevelNum();
        int result = levelNow;
        // Levels 1 to 10 map to 5. From 11 on, the level minus one is rounded down to a multiple
        // of 5: 11 and 15 give 10, and 16 gives 15.
        if (result < 11)
        {
            result = 5;
        }
        else
        {
            result = ((result - 1) / 5) * 5;
        }
        return result;
    }
}
