/*
 * Keeps one reusable enemy for the battle and turns flow changes, attacks and deaths into static
 * events for other code. The curEnemy getter creates the EnemyBase under EnemyParent and hooks its
 * death to CurEnemyDead when it is first read. CreateEnmey re-initialises that same object and
 * raises eventOnEnemy, then eventOnCreateEnemy. AttackEnemy applies damage and raises
 * eventOnEnemy. On a death, statistics are recorded and saved and the death events fire; during a
 * dancer flow, a new normal enemy is created at once.
 */
using UnityEngine;

public class EnemyManager : Singleton<EnemyManager> 
{
    public delegate void DelOnEnemy(EnemyBase fb);
    public static DelOnEnemy eventOnCreateEnemy;
    public static DelOnEnemy eventOnEnemy;
    public static DelOnEnemy eventOnCurEnemyDead;
    public static DelOnEnemy eventOnLastCurEnemyDead;

    EnemyBase mCurEnemy;
    /// <summary>
    /// The death handler is added only when the object is created, so it is attached once for each
    /// created enemy.
    /// </summary>
    EnemyBase curEnemy
    {
        get
        {
            if (mCurEnemy == null)
            {
                mCurEnemy                               = KMTools.AddGameObj (EnemyParent.instance.gameObject)
                                                                 .AddComponent<EnemyBase>();
                mCurEnemy.eventDead                     += CurEnemyDead;
            }
            return mCurEnemy;
        }
    }
        

    #region KMFUNC

    void Start()
    {
        // The handler is added in Start and removed in OnDestroy, so the static event keeps no
        // handler for a destroyed manager.
        BattleFlow.eventOnFlowEnter += OnFlowEnter;
    }

	void OnDestroy()
	{
        BattleFlow.eventOnFlowEnter -= OnFlowEnter;
	}
    #endregion

    bool isDancing;
    /// <summary>
    /// Entering a dancer flow replaces a boss or a dead enemy with a normal one. isDancing is
    /// stored so CurEnemyDead knows whether to respawn.
    /// </summary>
    void OnFlowEnter(BattleFlowType tp)
	{
 		if (BattleFlow.IsDancerFlow ())
		{
            isDancing                           = true;
            if (curEnemy.isBoss || curEnemy.IsDead())
            {
                CreateEnmey(false);
            }
		}
		else
		{
            isDancing                           = false;
		}
	}

	public void CreateEnmey(bool isBoss)
	{
        curEnemy.Init(isBoss);
        RefreshEnemy();

        if (eventOnCreateEnemy != null)
		{
            eventOnCreateEnemy(curEnemy);
		}	
	}

    /// <summary>
    /// This runs from the enemy's eventDead, so it is reached through UnderAttack, either from
    /// AttackEnemy or from the parameterless CurEnemyDead.
    /// </summary>
    void CurEnemyDead(EnemyBase fb)
    {
		ZenveRix.LocalString<StatisticsData , E_Statistic>   .instance
														   .AddInt(E_Statistic.FinishStep , 1);
		
		if (fb.mData.isBoxDrop)
		{
			ZenveRix.LocalString<StatisticsData , E_Statistic>   .instance
															   .AddInt(E_Statistic.EatLucyDumpling , 1);
		}

		if (fb.isBoss)
		{
			ZenveRix.LocalString<StatisticsData , E_Statistic>  .instance
														  .AddInt(E_Statistic.EatBossCount , 1);
		}
		
		// The statistics are saved once, after all the counters for this death have been added.
		ZenveRix.LocalString<StatisticsData , E_Statistic>   .instance
														   .SaveData();


		if (!BattleFlow.IsDancerFlow ())
		{
            ZenveRix.SoundManager.PlayRangeSound("OrderDone" , Vector3.zero);    
		}

        // eventOnCurEnemyDead fires before eventOnLastCurEnemyDead, so listeners on the second see
        // what the first ones changed.
        if (eventOnCurEnemyDead != null)
		{
            eventOnCurEnemyDead(fb);
		}

        if (eventOnLastCurEnemyDead != null)
        {
            eventOnLastCurEnemyDead(fb);
        }


        // In a dancer flow the next enemy is created immediately. If the stage isn't clear,
        // LevelStage advances by one only when every guide step is finished; otherwise
        // CurFlowIndex is set to 1.
        if (isDancing)
        {
            CreateEnmey(false);
            if (!LevelData.IsStageClear())
            {
                if (ZenveRix.LocalInt<GuideData, ED_Guide>.instance.IsFinishAll())
                {
                    ZenveRix.LocalInt<LevelData, E_LevelData>.instance.AddData(E_LevelData.LevelStage, 1);
                }
            }
            else
            {
                ZenveRix.LocalInt<LevelData, E_LevelData>.instance.SetData(E_LevelData.CurFlowIndex, 1);
            } 
        }
    }

	public void AttackEnemy(BasicValue ev)
	{
        if (curEnemy == null)
		{
            Debug.Log("enemy is null");
			return;
		}

        curEnemy.UnderAttack (ev);
		RefreshEnemy ();
	}

	public void FightBoss()
	{
		// Starting the boss fight means leaving the normal repeat stage flow; in any other flow
		// nothing happens.
		if (BattleFlow.IsFlow (BattleFlowType.NormalRepeatStage))
		{
			BattleFlow.ExitCurrentFlow();
		}	
	}

	public void ExitBoss()
	{
		if (BattleFlow.IsBossFlow ())
		{
			BattleFlow.SetBossFlowFinish ();
		}
	}

	void RefreshEnemy()
	{
		if (eventOnEnemy != null)
		{
            eventOnEnemy(curEnemy);
		}	
	}

	/// <summary>
	/// Hands the current enemy to one caller without broadcasting eventOnEnemy to every listener.
	/// </summary>
	public void RefreshEnemy(DelOnEnemy method)
	{
		method(curEnemy);
	}

	/// <summary>
	/// Kills the current enemy by dealing its full max HP as damage. Because this goes through
	/// UnderAttack, it is ignored while a boss flow waits to exit.
	/// </summary>
	public void CurEnemyDead()
	{
		if (curEnemy)
		{
            AttackEnemy(curEnemy.mData.maxHP);
		}
	}

	public bool IsDead()
	{
        return curEnemy.IsDead();
	}

	/// <summary>
	/// Re-initialises the current model from the guide_boss_hp global integer. No event is raised,
	/// so displays only change on the next refresh.
	/// </summary>
	public void SetEnemyHpByGuide()
	{
		int n = GlobalParms.GetInt ("guide_boss_hp");
		BasicValue val = new BasicValue(n);
		curEnemy.mData.InitData (val , true);
	}

	#region 设置怪物数值

	[ContextMenu("打印关卡对应的掉落")]
	public void TestDropInfo()
	{
		string str = string.Empty;
		// Prints 300 levels starting at testStartLevel; with the default of 200 that is levels 200
		// to 499. A dashed marker flags rows where the boss value is not above the normal value.
		for (int i = testStartLevel  ; i < testStartLevel + 300; i++)
		{
			str += "Level " + i + "\t";
			BasicValue n1 = ModelEnemy.GetNormalDrop(i);
			BasicValue n2 = ModelEnemy.GetBossDropDontCalc(i);

			str += "Normal Drop " +  n1
			+ "\tBoss Drop " + n2 
				+ (n2 > n1 ? string.Empty : "----------------")
				+ "\n";

		}

		Debug.Log(str);
	}

	[ContextMenu("打印关卡对应的血量")]
	public void TestHPInfo()
	{
		string str = string.Empty;
		for (int i = testStartLevel; i < testStartLevel + 300; i++)
		{
			str += "Level " + i + "\t";
			BasicValue n1 = ModelEnemy.GetHPByLevel(i);
			BasicValue n2 = ModelEnemy.GetBossHPByLevel(i);
			
			str += "Normal HP " +  n1
			   + "\tBoss HP " + n2
				+ (n2 > n1 ? string.Empty : "----------------")
				+ "\n";
			
		}
		
		Debug.Log(str);
	}

	[ContextMenu("打印500关所有信息")]
	void TestAllInfo()
	{
		// Same table idea over 500 levels, with HP and drop columns for both enemy kinds side by
		// side.
		string str = "关卡\t\t小怪HP\t\t小怪掉落\t\tBossHP\t\tBoss掉落\n";
		for (int i = testStartLevel; i < testStartLevel + 500; i++)
		{
			str += i + "\t\t";
			BasicValue hp = ModelEnemy.GetHPByLevel(i);
			BasicValue bossHP = ModelEnemy.GetBossHPByLevel(i);
			BasicValue normalDrop = ModelEnemy.GetNormalDrop(i);
			BasicValue bossDrop = ModelEnemy.GetBossDropDontCalc(i);
			
			str += hp + "\t\t"
				+ normalDrop + "\t\t"
				+ bossHP + "\t\t"
				+ bossDrop + "\t\n";
		}
		
		Debug.Log(str);
	}


	#endregion

    /// <summary>
    /// The first level printed by the context-menu tables above.
    /// </summary>
    public int testStartLevel					= 200;


    #region KMFUNC
    public void KMDebug()
    {
        Debug.Log(" ---------KMDebug----------" , gameObject);	 	 
    }

    public void KMEditor()
    {
		Debug.Log(" ---------KMEditor----------" , gameObject);	 	 
    }
	#endregion

}
