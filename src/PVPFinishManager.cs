/*
 * Settles the rewards of a PVP dancer battle. Entering the DancerBattle flow resets the per-battle
 * counters and subscribes to combo events, and entering any other flow unsubscribes. While
 * subscribed, OnCombo grants one extra exp once non-miss combos reach half of the rhythm's trigger
 * count. When the dancer flow finishes, OnFinish turns the result into exp, flowers, gold, reborn
 * coin, win-streak statistics and, at stage 0, rank score, then saves the match record.
 * FinishByOffline applies the smaller penalty used when a battle is abandoned.
 */
using System;
using ZenveRix;
using UnityEngine;

public class PVPFinishManager:Singleton<PVPFinishManager>
{
    public delegate void DelOn();

    public static DelOn eventOnWinByLessRole;

    public static DelOn eventOnWinStreak;

    public BasicValue rebornCoin = new BasicValue(0);
    public BasicValue goldCoin = new BasicValue(0);
    public int Exp { get; private set; }

    public int Flowers { get;private set; }

    public int RankScore { get; private set; }

    public int sumCombo;
    public int curCombo;
    /// <summary>
    /// Cleared once the half-combo exp is granted, so that bonus comes at most once per battle.
    /// </summary>
    private bool isComboStar = true;

    void Start()
    {
        BattleFlow.eventOnFlowEnter += OnEnter;
        BattleFlow.eventOnDancerFlowFinished += OnFinish;
    }

    void OnDestroy()
    {
        BattleFlow.eventOnFlowEnter -= OnEnter;
        BattleFlow.eventOnDancerFlowFinished -= OnFinish;
    }

    /// <summary>
    /// Keeps the combo handler from being added twice across repeated DancerBattle entries.
    /// </summary>
    private bool isAddEvent;

    void OnEnter(BattleFlowType tp)
    {
        if (tp == BattleFlowType.DancerBattle)
        {
            if (!isAddEvent)
            {
                isAddEvent = true;
                ComboManager.eventOnCombo += OnCombo;
            }

            Exp = 0;
            curCombo = 0;
            RankScore = 0;
            Flowers = 0;
            sumCombo = RhythmFlowCtrl.instance.GetSumTriggerCount();

            isComboStar = true;
            rebornCoin = new BasicValue(0);
            goldCoin = new BasicValue(0);
            if(!PVPTargetManaer.IsGuide)
                LocalListString<PVPRecordData, ED_PvpRecord>.instance.SetPerRecord();
            
            isFinished = false;
        }
        else
        {
            if (isAddEvent)
            {
                isAddEvent = false;
                ComboManager.eventOnCombo -= OnCombo;
            }
        }
    }

    void OnCombo(int c)
    {
        if (isComboStar)
        {
            if (ComboManager.instance.curComboLevel != ComboType.Miss)
            {
                curCombo++;
                // The float half rounds odd totals up: with sumCombo 31 the bonus comes on the
                // 16th non-miss combo.
                if (curCombo >= (sumCombo/2f))
                {
                    if(Application.isEditor)
                        Debug.Log("手动操作50%以上得到1EXP");
                    Exp++;
                    isComboStar = false;
                }
            }
        } 
    }

    /// <summary>
    /// Cleared on DancerBattle entry; the offline manager reads it so that a battle which already
    /// ended is not penalized.
    /// </summary>
    public static bool isFinished { get; private set; }
    void OnFinish (bool isWin) {
        isFinished = true;
        if (PVPTargetManaer.IsGuide) {
            // Guide battles only get a fixed exp value; no rewards, score or record are applied.
            Exp = 10;
        } else {
#region Win
            // One exp for finishing and one for winning, plus the possible combo bonus, so a win
            // gives 2 or 3.
            Exp += 1;
            // Read before exp and flowers are added, so rank-score mode follows the stage the
            // match was played at.
            bool isMax = PVPPlayerManager.instance.modelRank.Stage == 0;
            if (isWin) {
                Exp += 1;

                LocalString<PVPData, ED_PvpData>.instance.AddInt (ED_PvpData.WinStreakCount, 1);

                PVPPlayerManager.instance.AddExp (Exp);
                // The streak was incremented above, so n is 0 on the first win; the third win in a
                // row gives n 2, the first to count as a streak below.
                int n = LocalString<PVPData, ED_PvpData>.instance.GetInt (ED_PvpData.WinStreakCount) - 1;
                Flowers = StaticJson<StaticVersusStreak>.Instance().GetAddFlower(n) + 1;

                PVPPlayerManager.instance.AddFlower(Flowers);

                int lv = LevelData.GetLevelNum ();
                if (lv < 5) {
                    goldCoin = ModelEnemy.GetBossDropDontCalc (lv);
                } else {
                    goldCoin = LocalInt<LevelData, E_LevelData>.instance.GetCoinDropByBossLevel5 ();
                }
                goldCoin *= 1 + StaticJson<StaticVersusStreak> .Instance().GetAddCoin(n);
                LocalString<HeroData, E_HeroAttribute>.instance.AddBasicValue (E_HeroAttribute.Gold, goldCoin);
                LocalString<HeroData, E_HeroAttribute>.instance.SaveData ();

                if (LocalString<PVPData, ED_PvpData>.instance.curRoles.Count < LocalString<PVPServerData, ED_ServerData>.instance.roleCount) {
                    if(eventOnWinByLessRole != null)
                        eventOnWinByLessRole.Invoke ();
                }

                if (n > 1) {
                    if(eventOnWinStreak!= null )
                        eventOnWinStreak.Invoke ();
                    LocalString<StatisticsData, E_Statistic>.instance.AddInt (E_Statistic.WinSteakDanceCount, 1);
                }
                LocalString<StatisticsData, E_Statistic>.instance.AddInt (E_Statistic.WinDanceCount, 1);
                LocalString<StatisticsData, E_Statistic>.instance.SaveData ();

            }
#endregion
#region lose
            else {
                // A loss caused by the player earns no exp; otherwise the finishing exp still
                // counts.
                if (!BattleFlow.isLoseByPlayer)
                    PVPPlayerManager.instance.AddExp (Exp);
                else {
                    Exp = 0;
                }
                LocalString<PVPData, ED_PvpData>.instance.SetData (ED_PvpData.WinStreakCount, "0");
                Flowers = -1;
                PVPPlayerManager.instance.AddFlower(Flowers);
            }
#endregion
            // rebornCoin was reset on entry, so it starts from this match's exp; the buff value is
            // added to it and also straight to the RebornCoin attribute.
            rebornCoin += new BasicValue(Exp);

            var bv = BuffModelManager.GetBasicValue(BuffType.尬舞中每赢得一局比赛获得重生币);

            if (bv > new BasicValue(0))
            {
                rebornCoin += bv;
                LocalString<HeroData, E_HeroAttribute>.instance.AddBasicValue(E_HeroAttribute.RebornCoin, bv);
                Debug.Log("尬舞中每赢得一局比赛获得重生币 " + bv);
            }

            var factorValue = RebornData.RebornCoinFactor();
            if(factorValue!=0)
                rebornCoin *=(1f + factorValue);
            
                LocalString<HeroData, E_HeroAttribute>.instance.AddBasicValue(E_HeroAttribute.NextRebornCoin, rebornCoin);
                                
            if (isMax) {
                // For example, a win with 3 exp adds 13 score, and a loss by the player adds -10.
                RankScore = isWin ? 10 : -10;
                RankScore += Exp;
                PVPPlayerManager.instance.AddScore (RankScore);
            }
            LocalListString<PVPRecordData, ED_PvpRecord>.instance.SetCurAndSave ();

        }
    }

    /// <summary>
    /// At stage 0 an abandoned battle costs 10 score, otherwise one flower; exp, gold and the win
    /// streak are not touched.
    /// </summary>
    public void FinishByOffline(){
        bool isMax = PVPPlayerManager.instance.modelRank.Stage == 0;
        if (isMax) {
            RankScore =  -10;
            PVPPlayerManager.instance.AddScore (RankScore);
        } else {
            Flowers = -1;
            PVPPlayerManager.instance.AddFlower(Flowers);
        }
        LocalListString<PVPRecordData, ED_PvpRecord>.instance.SetCurAndSave ();
    }

    public void GuideSetExp(int value){
        Exp = value;
    }

    #region KMDebug

    public void KMDebug () {
        Debug.Log (" ---------KMDebug----------", this.gameObject);

    }

    public void KMEditor () {
        Debug.Log (" ---------KMEditor----------", this.gameObject);
    }
    #endregion
}
