/*
 * Tracks the opponent's combo in a dance battle by replaying a prepared list of hit grades, one
 * per rhythm trigger. On entering DancerBattle it subscribes to RhythmFlowCtrl's trigger event
 * once and loads the grades, either from a recorded player or from bot rules sized to the song's
 * trigger count. Leaving that flow unsubscribes. Each grade updates the level and then the count,
 * and the setters broadcast each change through eventOnHit and eventOnCombo.
 */
using UnityEngine;
using System.Collections.Generic;

public class PVPTargetComboManager : Singleton<PVPTargetComboManager>
{
    public delegate void OnCombo(int curCombo);
    public delegate void OnHit(ComboType tp);

    public static OnCombo eventOnCombo;
    public static OnHit eventOnHit;

    List<ComboType> comboList = new List<ComboType>();

    public bool isComboing
    {
        get;
        private set;
    }

    [SerializeField, ZenveRix.DisableEdit]
    ComboType mLevel;
    /// <summary>
    /// Setting the level raises eventOnHit even when the value is unchanged, which ResetCombo
    /// relies on to broadcast Miss.
    /// </summary>
    public ComboType curComboLevel
    {
        get
        {
             return mLevel; 
        }
        set 
        { 
            mLevel = value;
            if (eventOnHit != null)
            {
                eventOnHit(mLevel);
            }
        }
    }

    int mCurCombo;
    public int curCombo
    {
        get { return mCurCombo; }
        set 
        {
            mCurCombo = value;
            if (eventOnCombo != null)
            {
                eventOnCombo(value);
            }
        }
    }
    int curComboIndex;
    /// <summary>
    /// Keeps OnComboIndex from being subscribed twice when DancerBattle is entered again without
    /// another flow in between.
    /// </summary>
    bool isAddEvent;
    void Start()
    {
        BattleFlow.eventOnFlowEnter += OnFlowEnter;
    }
    void OnDestroy()
    {
        BattleFlow.eventOnFlowEnter -= OnFlowEnter;
    }
    void OnFlowEnter(BattleFlowType tp)
    {
        if (tp == BattleFlowType.DancerBattle)
        {
            if (!isAddEvent)
            {
                isAddEvent = true;
                RhythmFlowCtrl.eventOnAllTriggerEvent += OnComboIndex;
            }      
            curComboIndex = 0;
            ComboRecord record = Singleton<ComboRecordManager>.instance.GetEnemyData();
            if (record != null)
            {
                comboList = record.cobs;
                Debug.Log("取到了玩家操作的数据");
            }
            else 
            {
                comboList = StaticJson<StaticVersusBotRule>.Instance().CalcComboLevels(
                    Singleton<RhythmFlowCtrl>.instance.GetSumTriggerEvent());
            }
        }
        else
        {
            if (isAddEvent)
            {
                isAddEvent = false;
                RhythmFlowCtrl.eventOnAllTriggerEvent -= OnComboIndex;
            }

        }
    }
    /// <summary>
    /// Indexes outside the list read as Miss, so once the grades run out every further trigger
    /// resets the combo.
    /// </summary>
    ComboType GetCombo(int index)
    {
        if (index > -1 && index < comboList.Count)
        {
            return comboList[index];
        }
        return ComboType.Miss;
    }
    void OnComboIndex(int index)
    {
        // The trigger's own index is not used; the grade comes from this class's counter, which
        // advances one entry per trigger.
        CheckCombo(GetCombo(curComboIndex));
        curComboIndex++;
    }

    void CheckCombo(ComboType tp)
    {
        if (tp == ComboType.Miss)
        {
            ResetCombo();
        }
        else 
        {
            // The level is set before AddCombo so that eventOnCombo listeners such as
            // PVPTargetManaer.OnCombo read the grade of this hit.
            curComboLevel = tp;
            AddCombo();
        }
    }

    /// <summary>
    /// The first hit after a reset only starts the chain at zero, and later hits add count.
    /// Example: Great, Good, Miss, Great gives curCombo 0, 1, 0, 0.
    /// </summary>
    public void AddCombo(int count = 1)
    {
        if (isComboing)
        {
            curCombo += count;
        }
        else
        {
            isComboing = true;
            curCombo = 0;
        }
    }

    /// <summary>
    /// Writes the backing fields directly, so unlike ResetCombo it clears the state without raising
    /// eventOnHit or eventOnCombo.
    /// </summary>
    public void ReInit()
    {
        mLevel = ComboType.Miss;
        mCurCombo = 0;
        isComboing = false;
    }

    public void ResetCombo()
    {
        // The level goes to Miss first, so the eventOnCombo(0) raised by the next line reaches
        // listeners with a Miss level.
        curComboLevel = ComboType.Miss;
        curCombo = 0;
        isComboing = false;
    }

    #region 01.zenverix
    public void KMDebug()
    {
        Debug.Log(
            " ---------" + "KMDebug" + "----------"
            , gameObject);


    }
    public void KMEditor()
    {
        Debug.Log(
            " ---------" + "KMEditor" + "----------"
            , gameObject);


    }
    #endregion
}
