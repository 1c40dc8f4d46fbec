/*
 * Scores each player hit in a rhythm battle and keeps the running combo. Each input method
 * (OnClickRhy4, OnClickHitQTE, CheckSwipeQte, CheckJoinQte) gets a ComboType from RhythmFlowCtrl,
 * shows it through UIComboLevelCtrl and passes it to CheckCombo. CheckCombo resets the run on a
 * Miss; on any other level it raises the level, extends the combo and calls
 * BattleManager.DanceAttack. Setting curComboLevel or curCombo fires the static eventOnHit or
 * eventOnCombo, while ReInit writes the backing fields directly and fires neither. The static
 * helpers sort a combo count into tiers with boundaries at 5, 10, 20 and 30.
 */
using UnityEngine;
using System.Collections.Generic;
/*
 * 当敲击HitQTE时,进行Combo
 * 当敲击Radio时,进行Combo
 * */

public class ComboManager : Singleton<ComboManager> {
    #region Event
    public delegate void OnCombo(int curCombo);
    public static OnCombo eventOnCombo;

    public delegate void OnHit(ComboType tp);
    public static OnHit eventOnHit;
    #endregion

    [SerializeField]
    [ZenveRix.DisableEdit]
    ComboType mLevel;

    /// <summary>
    /// Every set fires eventOnHit, even when the value does not change; both CheckCombo and
    /// ResetCombo go through this setter.
    /// </summary>
    public ComboType curComboLevel {
        get {
            return mLevel;
        }
        set {
            mLevel = value;
            if (eventOnHit != null)
                eventOnHit(mLevel);
        }
    }

    static Dictionary<ComboType, int> dictComboLevelScore = new Dictionary<ComboType, int>() {
        { ComboType.Miss, 0},
        { ComboType.Good, 0},
        { ComboType.Great, 5},
        { ComboType.Perfect, 10},
    };

    /// <summary>
    /// The result is the table's base points plus 5 for each full 10 combo, capped at 3 steps. For
    /// example, combo 25 Perfect gives 10 + 5*2 = 20, and combo 40 Great gives 5 + 5*3 = 20. Miss
    /// returns 0 before the table is read.
    /// </summary>
    public static int GetComboAddValue(int combo, ComboType tp) {
        if (tp == ComboType.Miss)
            return 0;
        int gemAdd = combo / 10;

        int add = dictComboLevelScore[tp] + (5 * Mathf.Min(gemAdd, 3));

        return add;
    }

    /// <summary>
    /// Tiers: below 5 gives 0, 5 to 9 gives 0.03, 10 to 19 gives 0.05, 20 to 29 gives 0.07, and 30
    /// or more gives 0.1. Negative counts fall into the first tier.
    /// </summary>
    public static float GetAddFactorByComboType(int combo, ComboType tp) {
        float r = 0;
        if (combo < 5) {
        } else if (combo < 10) {
            r += 0.03f;
        } else if (combo < 20) {
            r += 0.05f;
        } else if (combo < 30) {
            r += 0.07f;
        } else {
            r += 0.1f;
        }

        return r;
    }

    /// <summary>
    /// 吸收力量时候用的
    /// </summary>
    /// <returns></returns>
    public static float GetHighScore(int sumBeat) {
        // Each beat is weighted by the tier it falls in, and the tiers are summed piecewise. For
        // example, sumBeat 12 gives 5 + 5*1.03 + 2*1.05 = 12.25. A negative input clamps every
        // term to 0.
        float r = 
            Mathf.Clamp(sumBeat, 0, 5) +
            Mathf.Clamp(sumBeat - 5, 0, 5) * 1.03f +
            Mathf.Clamp(sumBeat - 10, 0, 10) * 1.05f +
            Mathf.Clamp(sumBeat - 20, 0, 10) * 1.07f +
            Mathf.Max(sumBeat - 30, 0) * 1.1f;
        return r;
    }

    /// <summary>
    /// 吸收力量时候用的
    /// </summary>
    public static float GetFactorByComboCount(int combo) {
        // Uses the same thresholds and factors as GetAddFactorByComboType, taking only a combo
        // count.
        float f = 0;
        if (combo < 5) {
            f = 0;
        } else if (combo < 10) {
            f = 0.03f;
        } else if (combo < 20) {
            f = 0.05f;
        } else if (combo < 30) {
            f = 0.07f;
        } else {
            f = 0.1f;
        }
        return f;
    }

    /// <summary>
    /// sumComboCount is the trigger total that ReInit sets. curComboCount counts every non-Miss hit
    /// and is cleared only by ReInit, not by ResetCombo.
    /// </summary>
    public int sumComboCount { get; private set; }
    public int curComboCount { get; private set; }

    int mCurCombo;

    public int curCombo {
        get { return mCurCombo; }
        set { mCurCombo = value;
            if (eventOnCombo != null)
                eventOnCombo(value);
        }
    }
    /// <summary>
    /// Becomes true at the first non-Miss hit after a reset. AddCombo reads it to decide whether to
    /// start a run or extend one.
    /// </summary>
    public bool isComboing { get; private set; }

    void Start() {
        
    }

    public ComboType OnClickRhy4(Section_4Rhythm sec, Transform t) {
        ComboType tp = RhythmFlowCtrl.instance.CheckRhy4(sec);
        UIComboLevelCtrl.ShowCombo(tp, t);
        CheckCombo(tp);
        return tp;
    }

    public ComboType OnClickHitQTE(Section_HitQte sec, int showIndex, Transform t) {
        ComboType tp = RhythmFlowCtrl.instance.CheckHitQte(sec, showIndex);
        UIComboLevelCtrl.ShowCombo(tp, t);
        CheckCombo(tp);
        return tp;
        
    }

    /// <summary>
    /// A swipe outside the section's angle counts as a Miss, and RhythmFlowCtrl is not asked for
    /// timing.
    /// </summary>
    public ComboType CheckSwipeQte(Section_SwipeQte sec, int showIndex, int sample, float angel, Transform t) {
        ComboType tpResult = ComboType.Miss;
        if (sec.IsInAngel(angel)) {
            tpResult = RhythmFlowCtrl.instance.CheckSwipeQte(sec, showIndex, sample);
        }
        UIComboLevelCtrl.ShowCombo(tpResult, t);
        CheckCombo(tpResult);
        return tpResult;
    }

    public ComboType CheckJoinQte(Section_JoinQte sec, int showIndex, Transform t)
    {
        var tp = RhythmFlowCtrl.instance.CheckJoinQte(sec, showIndex, RhythmManager.instance.curSample);
        CheckCombo(tp);
        UIComboLevelCtrl.ShowCombo(tp, t);
        return tp;
    }

    void CheckCombo(ComboType tp) {
        if (tp == ComboType.Miss)
            ResetCombo();
        else {
            // The level is set before AddCombo so that eventOnCombo listeners, such as
            // ComboRecordManager.OnCombo, read the level of this hit.
            curComboLevel = tp;
            AddCombo(1);
            BattleManager.instance.DanceAttack();
        }
    }

    /// <summary>
    /// The first hit of a run sets curCombo to 0, and only later hits add count, so three hits
    /// after a reset give 0, 1, 2. Both branches go through the curCombo setter and fire
    /// eventOnCombo.
    /// </summary>
    public void AddCombo(int count = 1) {
        curComboCount++;

        if (isComboing)
            curCombo += count;
        else {
            isComboing = true;
            curCombo = 0;
        }
    }

	// Use this for initialization
    public void ReInit()
    {
        sumComboCount = RhythmFlowCtrl.instance.GetSumTriggerCount();
        curComboCount = 0;
        // These fields are written directly, so reinitialising fires neither eventOnHit nor
        // eventOnCombo.
        mLevel = ComboType.Miss;
        mCurCombo = 0;
        isComboing = false;
    }

    public void ResetCombo(Transform t = null)
    {
        // The level becomes Miss before curCombo fires eventOnCombo, so a listener that records
        // levels on that event stores a Miss.
        curComboLevel = ComboType.Miss;
        curCombo = 0;
        isComboing = false;

        // The Miss popup is shown only when a Transform is passed.
        if (t != null)
            UIComboLevelCtrl.ShowCombo(curComboLevel, t);
    }

    public static string GetComboLevelDesc(ComboType tp) {
        return tp.ToString();
    }

    /// <summary>
    /// Uses the same tiers as GetFactorByComboCount, given as a grade letter and a percent. Counts
    /// below 5 return an empty string.
    /// </summary>
    public static string GetComboDesc(int combo) {
        string desc = string.Empty;
        if (combo < 5) {
        } else if (combo < 10) {
            desc = "C + 3%";
        } else if (combo < 20) {
            desc = "B + 5%";
        } else if (combo < 30) {
            desc = "A + 7%";
        } else {
            desc = "S + 10%";
        }

        return desc;
    }

    /// <summary>
    /// Returns a tier index from 0 to 4 on the same thresholds; for example, combo 15 gives 2.
    /// </summary>
    public static int GetComboIndex(int combo) {
        int r = 0;
        if (combo < 5) {
        } else if (combo < 10) {
            r = 1;
        } else if (combo < 20) {
            r = 2;
        } else if (combo < 30) {
            r = 3;
        } else {
            r = 4;
        }
        return r;
    }

    public int GetComboFactorLevel() {
        return GetComboIndex(curCombo);
    }

    public void KMDebug() {
        Debug.Log(" ---------KMDebug----------", gameObject);
    }

    public void KMEditor() {
        Debug.Log(" ---------KMEditor----------", gameObject);
    }
}
