/*
 * Drives the battle: each frame it advances BattleFlow, and about every half second it reports the
 * summed tap damage of that window to Hero as TapEPS. Tap, QTE and automatic attacks all go to
 * EnemyManager, and static delegates announce taps, QTE hits, offline time and save points. On
 * pause and quit it stores the current time under OfflineTimeByMain and saves. On resume and in
 * Init it turns that stored time into elapsed offline seconds.
 */
using System.Collections.Generic;
using ZenveRix;
using UnityEngine;

public class BattleManager : Singleton<BattleManager>
{
    public delegate void DelOnOfflineTime(float time);
    public delegate void DelOnTap();
    public delegate void DelSavePrefes();

    public static DelOnTap eventOnNormal;
    public static DelOnTap eventOnQTE;
    public static DelOnOfflineTime eventOnOfflineTime;
    public static DelSavePrefes eventOnSavePrefes;
    public static DelSavePrefes eventOnSaveByQuitApp;

    public const float EPS_CLIC_TIME = 0.5f;
    public const float AEPS_UPDATE_TIME = 1f;

    private float tepsTimeParm = 0f;
    private List<BasicValue> atksByTap = new List<BasicValue>();

    public float offlineTime { get; private set; }
    public static int TapCount { get; private set; }

    protected override void Init()
    {
        // Seconds since the last stored pause or quit time, computed once when the singleton
        // initializes.
        offlineTime = (float)TimeManager.GetDiffTimeSecond(HeroData.instance.GetData(E_HeroAttribute.OfflineTimeByMain));
    }

    void Start()
    {
        BattleFlow.BeginFlow();
        Application.targetFrameRate = 30;
    }

    private void Update()
    {
        BattleFlow.Update();
        // EPS系统
        tepsTimeParm += Time.deltaTime;
        // Resetting to zero discards any overshoot past 0.5 s. E.g. taps of 10, 10 and 5 in one
        // window report 25, and a window with no taps reports 0.
        if (tepsTimeParm > EPS_CLIC_TIME)
        {
            tepsTimeParm = 0f;
            BasicValue finalAtk = new BasicValue(0);
            if (atksByTap.Count > 0)
            {
                for (int i = 0; i < atksByTap.Count; i++)
                {
                    finalAtk += atksByTap[i];
                }
                atksByTap.Clear();
            }
            Hero.Notify(Hero.PropType.TapEPS, finalAtk.ToString());
        }
    }

    void OnApplicationPause(bool isPause)
    {
        if (isPause)   // 切到后台
        {
            HeroData.instance.SetData(E_HeroAttribute.OfflineTimeByMain, TimeManager.GetCurTime().ToString());
            if (eventOnSavePrefes != null) { eventOnSavePrefes(); }
            LocalTools.SaveAllData();
        } 
        else   //从后台切换回游戏
        {
            offlineTime = (float)TimeManager.GetDiffTimeSecond(HeroData.instance.GetData(E_HeroAttribute.OfflineTimeByMain));
            // Subscribers receive the freshly computed gap, e.g. 3600 after an hour in the
            // background.
            if (eventOnOfflineTime != null) { eventOnOfflineTime(offlineTime); }
        }
    }

    void OnApplicationQuit()
    {
        HeroData.instance.SetData(E_HeroAttribute.OfflineTimeByMain, TimeManager.GetCurTime().ToString());
        if (eventOnSavePrefes != null) { eventOnSavePrefes(); }
        // On quit, eventOnSaveByQuitApp runs after the general save event and before SaveAllData.
        if (eventOnSaveByQuitApp != null) { eventOnSaveByQuitApp(); }
        LocalTools.SaveAllData();
    }

    public void AutoAttack(BasicValue ev)
    {
        EnemyManager.instance.AttackEnemy(ev);
    }

    public BasicValue lastTapValue;
    public void TapAttack()
    {
        // With needUnlockBuildIndex at 0 the tap does nothing: no count, damage, sound, statistic
        // or event.
        if (FloorData.instance.needUnlockBuildIndex == 0) { return; }
        ++TapCount;
        lastTapValue = Hero.instance.GetTapAtk();
        // Only tap damage is collected for the TapEPS window; QTEAttack and AutoAttack bypass this
        // list.
        atksByTap.Add(lastTapValue);
        EnemyManager.instance.AttackEnemy(lastTapValue);
        SoundManager.PlayRangeSound("TapAttack", Vector3.zero);
        StatisticsData.instance.AddInt(E_Statistic.TapCount, 1);  // 统计数据
        if(eventOnNormal != null) { eventOnNormal(); }
    }

    /// <summary>
    /// Dance taps only raise TapCount; no damage is dealt.
    /// </summary>
    public void DanceAttack()
    {
        ++TapCount;
    }

    public void QTEAttack(BasicValue atk)
    {
        EnemyManager.instance.AttackEnemy(atk);
        lastTapValue = atk;
        if (eventOnQTE != null) { eventOnQTE(); }
    }

    [ContextMenu("完成当成流程")]
    void TestFinishedCurrentFlow()
    {
        BattleFlow.GMFinishCur();
    }

    //=================================================================================================
    // 测试用
    //=================================================================================================
    public void KMDebug()
    {
        Debug.Log(" ---------KMDebug----------", this.gameObject);
    }

    public void KMEditor()
    {
        Debug.Log(" ---------KMEditor----------", this.gameObject);
    }
}
