/*
 * Runs the battle as a state machine of flow objects, one per subclass, created on first use by
 * Get and cached in a static dictionary, so each flow keeps its fields between entries. Enter
 * makes a flow current and calls EnterFlow, which saves the flow type to level data, then runs
 * OnEnter, the enter event and OnEnterFinished in that order. An outside caller drives the static
 * Update each frame, which forwards to the current flow's OnUpdate. Flows count down the shared
 * flowTime, FinishCurrentFlow sets isWaitExit and raises the finish events, and ExitCurrentFlow
 * runs the flow's OnExit, which picks and enters the next flow. Timer and pause fields are static
 * and shared by all flows.
 */
using System.Collections.Generic;
using ZenveRix;
using UnityEngine;

/// <summary>
/// 战斗流程，
/// </summary>
public abstract class BattleFlow
{
    public delegate void DelOnBattleFlow(BattleFlowType tp);

    public delegate void DelOnFlowFinished(bool isWin);

    public delegate void DelOnTime(float time, float max);

    /// <summary>
    /// Keyed by the type's full name; an instance is never removed, so flags such as isEnter
    /// survive from one entry to the next.
    /// </summary>
    private static Dictionary<string, BattleFlow> dict = new Dictionary<string, BattleFlow>();

    /// <summary>
    /// 流程开始
    /// </summary>
    public static DelOnBattleFlow eventOnFlowEnter;

    /// <summary>
    /// 流程结束
    /// </summary>
    public static DelOnBattleFlow eventOnFlowExit;

    /// <summary>
    /// 当前流程已完成
    /// </summary>
    public static DelOnBattleFlow eventOnFlowFinish;

    /// <summary>
    /// boss关流程的完成
    /// </summary>
    public static DelOnFlowFinished eventOnBossFlowFinished;

    /// <summary>
    /// pvp流程的完成
    /// </summary>
    public static DelOnFlowFinished eventOnDancerFlowFinished;

    /// <summary>
    /// 训练
    /// </summary>
    public static DelOnFlowFinished eventOnTrainDanceFlowFinished;

    /// <summary>
    /// Set by each flow before finishing and passed to the boss, pvp or train finished event by
    /// FinishFlow.
    /// </summary>
    protected bool isWinByFlow;

    /// <summary>
    /// 流程时间刷新
    /// </summary>
    public static DelOnTime eventOnFlowTime;

    /// <summary>
    /// 最大时间
    /// </summary>
    private static float mMaxFlowTime;

    /// <summary>
    /// 流程时间
    /// </summary>
    private static float mfTime;

    /// <summary>
    /// While true, the dancer flows skip their countdown; Flow_InTime and Flow_NormalStage instead
    /// count waitExitTime down and exit once it drops below zero.
    /// </summary>
    protected bool isWaitExit;

    protected float waitExitTime;

    public abstract BattleFlowType FlowType();

    public static BattleFlow curFlow { get; private set; }

    /// <summary>
    /// Assigning the maximum also refills flowTime, restarting the countdown; e.g. maxFlowTime = 31
    /// raises eventOnFlowTime with (31, 31).
    /// </summary>
    protected static float maxFlowTime
    {
        get { return mMaxFlowTime; }
        set
        {
            mMaxFlowTime = value;
            flowTime = value;
        }
    }

    protected static float flowTime
    {
        get { return mfTime; }
        // Every assignment, including each frame's decrement, raises eventOnFlowTime with the
        // remaining and maximum time.
        set
        {
            mfTime = value;
            if (eventOnFlowTime != null)
            {
                eventOnFlowTime(mfTime, maxFlowTime);
            }
        }
    }

    /// <summary>
    /// Set true only by Flow_DancerAtRegularTime.Lose and cleared in that flow's OnEnter.
    /// </summary>
    public static bool isLoseByPlayer { get; protected set; }
    protected static bool isPause = false;
    protected static float pauseTime = 0;

    public static T Get<T>() where T : BattleFlow
    {
        if (dict.ContainsKey(typeof(T).FullName))
            return dict[typeof(T).FullName] as T;

        // CreateInstance needs a public parameterless constructor on T.
        var tp = typeof(T).Assembly.CreateInstance(typeof(T).FullName);
        var t = tp as T;
        dict.Add(typeof(T).FullName, t);
        return t;
    }

    protected static void EnterByType(BattleFlowType t)
    {
        // Only the boss and dancer types map to flows here; NormalStage and NormalRepeatStage fall
        // to the default branch and only log an error.
        switch (t)
        {
            case BattleFlowType.BossInTime:
                Enter<Flow_InTime>();
                break;
            case BattleFlowType.DancerBattle:
                Enter<Flow_DancerAtRegularTime>();
                break;
            case BattleFlowType.DancerTrain:
                Enter<Flow_DanceTrain>();
                break;
            case BattleFlowType.DancerHandBook:
                Enter<Flow_DanceHandBook>();
                break;
            default:
                Debug.LogError("----type error  " + t);
                break;
        }
    }

    protected static void Enter<T>() where T : BattleFlow
    {
        curFlow = Get<T>();
        curFlow.EnterFlow();
    }

    public static void BeginFlow()
    {
        // The index read here is the one EnterFlow saved last.
        int flowIndex = ZenveRix.LocalInt<LevelData, E_LevelData>.instance.GetData(E_LevelData.CurFlowIndex);
        BattleFlowType tp = (BattleFlowType)flowIndex;
        // A saved NormalStage resumes that stage. Any other saved type does not resume its own
        // flow: both inner branches choose the repeat stage when LevelData.IsStageClear() is true,
        // and the normal stage otherwise.
        if (tp == BattleFlowType.NormalStage)
        {
            Enter<Flow_NormalStage>();
        }
        else
        {
            if (IsDancerFlow())
            {
                if (LevelData.IsStageClear())
                {
                    Enter<Flow_NormalRepeatStage>();
                }
                else
                {
                    Enter<Flow_NormalStage>();
                }
            }
            else
            {
                if (LevelData.IsStageClear())
                {
                    Enter<Flow_NormalRepeatStage>();
                }
                else
                {
                    Enter<Flow_NormalStage>();
                }
            }
        }
    }

    public static void ExitCurrentFlow()
    {
        if (curFlow != null)
            curFlow.ExitFlow();
    }

    protected static void FinishCurrentFlow()
    {
        if (curFlow != null)
            curFlow.FinishFlow();
    }

    public static bool IsFlow(BattleFlowType tp)
    {
        // False when no flow has been entered yet.
        if (curFlow != null && curFlow.FlowType() == tp)
        {
            return true;
        }
        return false;
    }

    private static bool IsBossFlow(BattleFlowType tp)
    {
        return tp == BattleFlowType.BossInTime;
    }

    public static bool IsBossFlow()
    {
        bool ret = false;
        if (curFlow != null && IsBossFlow(curFlow.FlowType()))
        {
            ret = true;
        }

        return ret;
    }

    public static bool IsDancerFlow()
    {
        bool ret = false;
        if (curFlow != null)
        {
            if(curFlow.FlowType() == BattleFlowType.DancerBattle || curFlow.FlowType() == BattleFlowType.DancerTrain || curFlow.FlowType() == BattleFlowType.DancerHandBook)
            {
                ret = true;
            }
        }
        return ret;
    }

    /// <summary>
    /// Must be called each frame from outside; nothing happens until the first Enter.
    /// </summary>
    public static void Update()
    {
        if (curFlow != null)
            curFlow.OnUpdate();
    }

    protected virtual void OnUpdate()
    {

    }

    protected virtual void OnEnter()
    {
    }

    protected virtual void OnEnterFinished()
    {
    }

    protected virtual void OnExit()
    {
    }

    protected virtual void OnFinished()
    {
    }

    private void EnterFlow()
    {
        this.isWaitExit = false;
        // The type is saved before OnEnter so that BeginFlow can restore it after a restart.
        ZenveRix.LocalInt<LevelData, E_LevelData>.instance.SetData(E_LevelData.CurFlowIndex, (int)FlowType());
        ZenveRix.LocalInt<LevelData, E_LevelData>.instance.SaveData();

        OnEnter();
        if (eventOnFlowEnter != null)
        {
            eventOnFlowEnter(FlowType());
        }
        // Runs after the enter event; the dancer flows read the music clip length here to set
        // maxFlowTime.
        OnEnterFinished();
    }

    private void ExitFlow()
    {
        OnExit();
        if (eventOnFlowExit != null)
        {
            eventOnFlowExit(FlowType());
        }
    }

    private void FinishFlow()
    {
        // isWaitExit is set before OnFinished so the flow stops counting down. After the generic
        // finish event, at most one specialised event fires, chosen by the current type: boss,
        // then DancerBattle, then DancerTrain.
        this.isWaitExit = true;
        OnFinished();
        if (eventOnFlowFinish != null)
        {
            eventOnFlowFinish(FlowType());
        }

        if (IsBossFlow())
        {
            if (eventOnBossFlowFinished != null)
            {
                eventOnBossFlowFinished(isWinByFlow);
            }
        }
        else
        {
            if (IsFlow(BattleFlowType.DancerBattle))
            {
                if (eventOnDancerFlowFinished != null)
                {
                    eventOnDancerFlowFinished(isWinByFlow);
                }
            }
            else
            {
                if (IsFlow(BattleFlowType.DancerTrain))
                {
                    if (eventOnTrainDanceFlowFinished != null)
                    {
                        eventOnTrainDanceFlowFinished(isWinByFlow);
                    }
                }
            }
        }
    }

    public static void SetPause(float time)
    {
        // The boss and dancer-battle flows hold the main countdown while pauseTime runs down; a
        // second call replaces the remaining pause instead of adding to it.
        isPause = true;
        pauseTime = time;
    }

    public static BattleFlowType GetLastFlowType()
    {
        // Always BossInTime, so leaving a normal or repeat stage through EnterByType leads into
        // the boss flow.
        BattleFlowType tp = BattleFlowType.BossInTime;
        return tp;
    }

    public static void PVP()
    {
        EnterByType(BattleFlowType.DancerBattle);
    }

    public static void Train()
    {
        EnterByType(BattleFlowType.DancerTrain);
    }

    public static void GMFinishCur()
    {
        FinishCurrentFlow();
    }

    public static void SetBossFlowFinish()
    {
        // Skipped while the flow is already waiting to exit, so the finish events fire only once;
        // curFlow must be set.
        if (!curFlow.isWaitExit)
        {
            FinishCurrentFlow();
        }
    }

    public bool IsWaitExit()
    {
        // Reads the current flow's flag, not this instance's.
        return curFlow.isWaitExit;
    }

    /// <summary>
    /// 外部调用的失败
    /// </summary>
    public static void LosePvp()
    {
        // Requires the current flow to be the dancer battle flow.
        Flow_DancerAtRegularTime fDancer = curFlow as Flow_DancerAtRegularTime;
        fDancer.Lose();
    }

    public static void GMWinPvp()
    {
        Flow_DancerAtRegularTime fDancer = curFlow as Flow_DancerAtRegularTime;
        fDancer.GMWin();
    }

    public static void HandBookDance()
    {
        EnterByType(BattleFlowType.DancerHandBook);
    }

    public static bool IsWaitExitByBoss()
    {
        if (curFlow != null)
        {
            // False when no flow is current.
            return curFlow.isWaitExit;
        }
        return false;
    }
}


/// <summary>
/// Timed boss round: killing the current enemy before BOSS_LIFE_TIME runs out wins, and letting the
/// timer reach zero loses.
/// </summary>
public class Flow_InTime : BattleFlow
{
    private bool isEnter = false;

    public override BattleFlowType FlowType()
    {
        return BattleFlowType.BossInTime;
    }

    protected override void OnUpdate()
    {
        // After finishing, waits the 1 second set in OnFinished, then exits.
        if (isWaitExit)
        {
            waitExitTime -= Time.deltaTime;
            if (waitExitTime < 0)
            {
                ExitCurrentFlow();
            }
            return;
        }

        if (!isPause)
        {
            flowTime -= Time.deltaTime;
        }
        else
        {
            pauseTime -= Time.deltaTime;
            if(pauseTime < 0)
            {
                isPause = false;
            }
        }

        // The time is clamped to 0 so listeners see zero; isWinByFlow is still false here, so the
        // round ends as a loss.
        if (flowTime < 0)
        {
            flowTime = 0;
            Debug.Log("Boss关流程完成");
            FinishCurrentFlow();
        }
    }

    protected override void OnEnter()
    {
        isWaitExit = false;
        isWinByFlow = false;
        maxFlowTime = LevelData.BOSS_LIFE_TIME;

        // The cached instance subscribes once per entry and OnExit unsubscribes, so handlers do
        // not stack across rounds.
        if (!isEnter)
        {
            EnemyManager.eventOnCurEnemyDead += OnCurFoodDead;
            isEnter = true;
        }

        Singleton<EnemyManager>.instance.CreateEnmey(true);

        ZenveRix.SoundManager.PlaySound("Order_Limitation", Vector3.zero, 0, 0, 0);
    }

    protected override void OnExit()
    {
        if (isEnter)
        {
            EnemyManager.eventOnCurEnemyDead -= OnCurFoodDead;
            isEnter = false;
        }

        // A win finishes the level and returns to the normal stage; a loss marks the level failed
        // and enters the repeat stage.
        if (this.isWinByFlow)
        {
            LocalInt<LevelData, E_LevelData>.instance.FinishedLevel();
            Enter<Flow_NormalStage>();
        }
        else
        {
            LocalInt<LevelData, E_LevelData>.instance.Failed();
            Enter<Flow_NormalRepeatStage>();
        }
    }

    protected override void OnFinished()
    {
        isWaitExit = true;
        waitExitTime = 1;

        if (this.isWinByFlow)
        {
            ZenveRix.SoundManager.PlaySound("Order_Success", Vector3.zero, 0, 0, 0);
        }
        else
        {
            ZenveRix.SoundManager.PlaySound("Order_Fail", Vector3.zero, 0, 0, 0);
        }
    }

    private void OnCurFoodDead(EnemyBase fb)
    {
        // Ignores later deaths once won, and deaths raised while another flow is current.
        if (isWinByFlow)
        {
            return;
        }
        if (this.FlowType() != curFlow.FlowType())
        {
            return;
        }
        isWinByFlow = true;
        FinishCurrentFlow();
    }
}

public class Flow_DanceHandBook : BattleFlow
{
    public override BattleFlowType FlowType()
    {
        return BattleFlowType.DancerHandBook;
    }

    protected override void OnUpdate()
    {
        if (this.isWaitExit)
        {
            return;
        }

        // Finishes only when time is up and the music has stopped, so the end of the track is not
        // cut off.
        flowTime -= Time.deltaTime;
        if (flowTime < 0 && !Singleton<RhythmManager>.instance.audioCom.isPlaying)
        {
            flowTime = 0;
            isWaitExit = true;
            FinishCurrentFlow();
        }
    }

    protected override void OnEnterFinished()
    {
        // Clip length plus one second, e.g. a 90 s clip gives a 91 s timer; clearing isWaitExit
        // here lets the countdown start only after the enter event.
        maxFlowTime = Singleton<RhythmManager>.instance.audioCom.clip.length + 1;
        isWaitExit = false;
    }

    protected override void OnEnter()
    {
        isWaitExit = true;
    }

    protected override void OnExit()
    {
        // Returns to whichever stage BeginFlow chooses.
        BeginFlow();
    }
}

public class Flow_DanceTrain : BattleFlow
{
    public static bool isWinBySkip = false;

    public Flow_DanceTrain()
    {
     
    }

    protected override void OnUpdate()
    {
        if (this.isWaitExit)
        {
            return;
        }

        // The countdown runs only after OnBeat releases it with maxFlowTime = 1, so training ends
        // about one second after the target beat.
        flowTime -= Time.deltaTime;
        if (flowTime < 0)
        {
            flowTime = 0;
            Singleton<RhythmManager>.instance.Stop();
            isWaitExit = true;
            int maxCombo = Singleton<ComboManager>.instance.sumComboCount;
            int curCombo = Singleton<ComboManager>.instance.curComboCount;
            // Winning needs the current combo to equal the total combo count; a pending skip
            // forces a win and is reset so it applies only once.
            if (maxCombo == curCombo)
            {
                isWinByFlow = true;
            }

            if (isWinBySkip)
            {
                isWinByFlow = true;
                isWinBySkip = false;
            }

            FinishCurrentFlow();
        }
    }

    private bool isEnter;
    protected override void OnEnter()
    {
        if (!isEnter)
        {
            RhythmFlowCtrl.eventOnBeat += OnBeat;
            isEnter = true;
        }
        // The timer stays idle until OnBeat sees the target beat.
        isWaitExit = true;
        this.isWinByFlow = false;
    }

    private void OnBeat(int index)
    {
        if (IsFlow(this.FlowType()))
        {
            // The target is beat 16 when the guide was skipped, otherwise beat 32.
            int targetIndex = UITrainCtrl.isSkipGuide ? 16 : 32;
            if (index == targetIndex)
            {
                Debug.Log("结束拍");
                isWaitExit = false;
                maxFlowTime = 1;
            }
        }
    }

    public override BattleFlowType FlowType()
    {
        return BattleFlowType.DancerTrain;
    }

    protected override void OnExit()
    {
        if (isEnter)
        {
            isEnter = false;
            // Unsubscribes so a later entry can subscribe again exactly once, then hands over to
            // BeginFlow.
            RhythmFlowCtrl.eventOnBeat -= OnBeat;
        }
        BeginFlow();
    }
}

public class Flow_DancerAtRegularTime : BattleFlow
{
    public override BattleFlowType FlowType()
    {
        return BattleFlowType.DancerBattle;
    }

    protected override void OnUpdate()
    {
        if (this.isWaitExit)
        {
            return;
        }

        if (!isPause)
        {
            flowTime -= Time.deltaTime;
        }
        else
        {
            pauseTime -= Time.deltaTime;
            if (pauseTime < 0)
            {
                isPause = false;
            }
        }
        // Ties count as a win for the player: scores of 120 and 120 give isWinByFlow true.
        if (flowTime < 0 && !Singleton<RhythmManager>.instance.audioCom.isPlaying)
        {
            flowTime = 0;
            isWinByFlow = Singleton<PVPPlayerManager>.instance.curScore >= Singleton<PVPTargetManaer>.instance.curScore;
            FinishCurrentFlow();
        }
    }

    protected override void OnEnter()
    {
        // The battle counter is only increased once the dance guide is finished.
        if (ZenveRix.LocalInt<GuideData, ED_Guide>.instance.IsFinishDance())
        {
            ZenveRix.LocalString<StatisticsData, E_Statistic>.instance.AddInt(E_Statistic.DanceBattleCount, 1);
            ZenveRix.LocalString<StatisticsData, E_Statistic>.instance.SaveData();
        }
        isLoseByPlayer = false;
        isWaitExit = false;
        isWinByFlow = false;
    }

    protected override void OnEnterFinished()
    {
        // Timer is the music length plus one second, set after the enter event.
        maxFlowTime = Singleton<RhythmManager>.instance.audioCom.clip.length + 1;
    }

    protected override void OnExit()
    {
        BeginFlow();
    }

    protected override void OnFinished()
    {
        waitExitTime = 1;
        isWaitExit = true;
    }

    /// <summary>
    /// 外部调用的失败 - 外部要求进入下一个流程了
    /// </summary>
    public void Lose()
    {
        // Marking a loss before finishing makes the pvp finished event report false, and
        // isLoseByPlayer shows the loss came from this call rather than from the score.
        isWaitExit = true;
        isWinByFlow = false;
        isLoseByPlayer = true;
        FinishCurrentFlow();
    }

    /// <summary>
    /// GM-要求这个流程完成
    /// </summary>
    public void GMWin()
    {
        // Forces a win and finishes at once, without waiting for the music or comparing scores.
        isWaitExit = true;
        isWinByFlow = true;
        FinishCurrentFlow();
    }
}

/// <summary>
/// Spawns a new enemy each time the last one dies, after the "order_finish_time" delay; this flow
/// never finishes by itself.
/// </summary>
public class Flow_NormalRepeatStage : BattleFlow
{
    private bool isWaitForNextStep;
    private float waitForNextStep = 0.1f;
    private bool isEnter;

    public override BattleFlowType FlowType()
    {
        return BattleFlowType.NormalRepeatStage;
    }

    protected override void OnUpdate()
    {
        if (isWaitForNextStep)
        {
            // The delay counts down and NextStep runs once it drops below zero; a delay of zero or
            // less never passes the check, so no enemy is spawned.
            if (waitForNextStep > 0)
            {
                waitForNextStep -= Time.deltaTime;
                if (waitForNextStep < 0)
                {
                    NextStep();
                    isWaitForNextStep = false;
                }
            }
        }
    }

    protected override void OnEnter()
    {
        if (!isEnter)
        {
            EnemyManager.eventOnLastCurEnemyDead += OnCurFoodDead;
            isEnter = true;
        }
        Singleton<EnemyManager>.instance.CreateEnmey(false);
    }

    protected override void OnExit()
    {
        if (this.isEnter)
        {
            EnemyManager.eventOnLastCurEnemyDead -= OnCurFoodDead;
            isEnter = false;
        }
        // Leaving the repeat stage goes to the boss flow, since GetLastFlowType returns
        // BossInTime.
        BattleFlowType tp = GetLastFlowType();
        EnterByType(tp);
    }

    private void OnCurFoodDead(EnemyBase fb)
    {
        isWaitForNextStep = true;
        waitForNextStep = GlobalParms.GetFloat("order_finish_time");
    }

    protected void NextStep()
    {
        Singleton<EnemyManager>.instance.CreateEnmey(false);
    }
}

public class Flow_NormalStage : BattleFlow
{
    public delegate void OnCreateEnemy();
    public static OnCreateEnemy eventOnCreate;

    private bool isWaitForNextStep;
    private float waitForNextStep = 0.1f;
    private bool isEnter;

    public override BattleFlowType FlowType()
    {
        return BattleFlowType.NormalStage;
    }

    protected override void OnUpdate()
    {
        // After finishing, waits the 0.1 second set in OnFinished and then exits.
        if (isWaitExit)
        {
            waitExitTime -= Time.deltaTime;
            if (waitExitTime < 0)
            {
                ExitCurrentFlow();
            }
            return;
        }
        if (isWaitForNextStep)
        {
            if (waitForNextStep > 0)
            {
                waitForNextStep -= Time.deltaTime;
                if (waitForNextStep < 0)
                {
                    NextStep();
                    isWaitForNextStep = false;
                }
            }
        }
    }

    protected override void OnEnter()
    {
        if (!isEnter)
        {
            EnemyManager.eventOnLastCurEnemyDead += OnCurFoodDead;
            isEnter = true;
        }
        
        Singleton<EnemyManager>.instance.CreateEnmey(false);
        if (eventOnCreate != null)
        {
            eventOnCreate();
        }
    }

    protected override void OnExit()
    {
        if (!LevelData.IsStageClear())
        {
            Debug.LogError("普通关卡并未完成");
        }
        // The boss level is entered only when no popup is open and the box panel is hidden;
        // otherwise the level is marked failed and the repeat stage starts.
        if (!UIPopupCtrl.HasPanel() && !UIBoxContentPanel.instance.gameObject.activeSelf)
        {
            ZenveRix.LocalInt<LevelData, E_LevelData>.instance.EnterBossLevel();
            BattleFlowType tp = GetLastFlowType();
            EnterByType(tp);
        }
        else
        {
            LocalInt<LevelData, E_LevelData>.instance.Failed();
            Enter<Flow_NormalRepeatStage>();
        }
    }

    protected override void OnFinished()
    {
        // Unsubscribes on finish rather than on exit, so no further deaths advance the stage
        // during the short wait.
        if (isEnter)
        {
            EnemyManager.eventOnLastCurEnemyDead -= OnCurFoodDead;
            isEnter = false;
        }
        waitExitTime = 0.1f;
    }

    private void OnCurFoodDead(EnemyBase fb)
    {
        // Each time the last enemy dies, LevelStage goes up by one; NextStep then either finishes
        // the stage or spawns the next enemy.
        LocalInt<LevelData,E_LevelData>.instance.AddData(E_LevelData.LevelStage, 1);
        isWaitForNextStep = true;
        waitForNextStep = GlobalParms.GetFloat("order_finish_time");
    }

    protected void NextStep()
    {
        if (LevelData.IsStageClear())
        {
            FinishCurrentFlow();
        }
        else
        {
            Singleton<EnemyManager>.instance.CreateEnmey(false);
            if (eventOnCreate != null)
            {
                eventOnCreate();
            }
        }
    }
}
