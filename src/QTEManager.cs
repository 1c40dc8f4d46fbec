/*
 * Runs the quick-time event cycle during boss flows. Entering a boss flow with the QTE system open
 * resets the chance to qte_odd and waits a random time between qte_minTime and qte_maxTime. When
 * the wait ends, a roll on that chance either shows the QTE object or starts a fresh wait.
 * Clicking the shown QTE hides it, deals a combo-scaled hit, raises the chance by qte_add_odd and
 * rolls again after 0.5 s. Entering a non-boss flow hides the object and cancels any pending wait.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ZenveRix;

/// <summary>
/// QTE管理
/// </summary>
public class QTEManager : Singleton<QTEManager>
{
    public delegate void DelOnQte(bool isShow);
    public static DelOnQte eventShowQte;

    [SerializeField] private QTEObject obj;
    [SerializeField, DisableEdit] private bool mIsMove;

    private bool isMoving
    {
        get { return mIsMove; }
        set
        {
            // eventShowQte fires only on a real change, so listeners see each show or hide once.
            if(mIsMove != value)
            {
                mIsMove = value;
                if (eventShowQte != null)
                    eventShowQte(mIsMove);
            }

        }
    }

    private float curOdd;

    private float minWaitTime
    {
        get { return GlobalParms.GetFloat("qte_minTime"); }
    }
    private float maxWaitTime
    {
        get { return GlobalParms.GetFloat("qte_maxTime"); }
    }
    private float defaultOdd
    {
        get { return GlobalParms.GetFloat("qte_odd"); }
    }
    private float addOdd
    {
        get { return GlobalParms.GetFloat("qte_add_odd"); }
    }
    private float curWaitTime;

    private bool isBossFlow;

    void Start () {
        BattleFlow.eventOnFlowEnter += OnFlowEnter;
    }

    void OnDestroy()
    {
        BattleFlow.eventOnFlowEnter -= OnFlowEnter;
    }

    void OnFlowEnter(BattleFlowType tp)
    {
        isBossFlow = BattleFlow.IsBossFlow();
        if(isBossFlow)
        {
            if (!GameSystemData.instance.IsOpen(ED_GameSystem.QTE)) { return; }
            WaitTime();
        }
        else
        {
            Finished();
        }
    }

    public Vector3 clickPos { get; private set; }

    public void OnClick()
    {
        isMoving = false;
        // The raised chance applies to the next roll only; a failed roll goes through WaitTime and
        // drops the chance back to qte_odd.
        curOdd += addOdd;
        obj.Hide();
        clickPos = obj.transform.position;


        if (efBomb) { efBomb.SetActive(true); }
        WaitTime(0.5f);
        BasicValue atk = new BasicValue(Hero.instance.FinalAtk);
        float dmg = Hero.instance.ComboPower / 100f;
        float qteModify = GetDmgFactor();
        dmg += qteModify;
        // Damage is FinalAtk times (ComboPower/100 plus the buff factor). E.g. ComboPower 150 with
        // a factor of 0.2 multiplies by 1.7.
        atk *= dmg;
        BattleManager.instance.QTEAttack(atk);
        StatisticsData.instance.AddInt(E_Statistic.QteAttackCount, 1);
    }

    private void WaitTime()
    {
        curOdd = defaultOdd;

        curWaitTime = UnityEngine.Random.Range(minWaitTime, maxWaitTime);
        WaitTime(curWaitTime);
    }

    private void WaitTime(float time)
    {
        // Only one wait runs at a time; a request during a wait is logged and dropped.
        if (!isWait)
        {
            playIEnumerator = WaitForTime(time);
            StartCoroutine(playIEnumerator);
        }
        else
        {
            Debug.Log("正在等待创建QTE中，调用了再次等待");
        }
    }

    System.Collections.IEnumerator playIEnumerator;
    bool isWait;
    private System.Collections.IEnumerator WaitForTime(float time)
    {
        // isWait is set before the first yield, so it is already true when StartCoroutine returns.
        isWait = true;
        yield return new WaitForSeconds(time);
        isWait = false;
        CheckQte();
    }

    private void Finished()
    {
        isMoving = false;
        obj.Hide();

        // A stopped coroutine never reaches its own reset of isWait, so it is cleared here.
        if(isWait)
        {
            if (playIEnumerator != null)
            {
                StopCoroutine(playIEnumerator);
            }
            isWait = false;
        }
    }

    private void MoveFinished()
    {
        mIsMove = false;
        if(eventShowQte != null)
            eventShowQte(mIsMove);
        obj.Hide();

        curOdd += addOdd;
        CheckQte();
    }

    [SerializeField] private GameObject efBomb;

    [ContextMenu("创建QTE")]
    private void CreateQte()
    {
        // An early return schedules no new wait, so no further roll happens until WaitTime or
        // CreateQte is reached again.
        if (!isBossFlow) { return; }
        if (EnemyManager.instance.IsDead()) { return; }

        if (BattleFlow.IsWaitExitByBoss())
            return;

        obj.Reset();
        isMoving = true;
    }

    private void CheckQte()
    {
        if (KMTools.OddsByFloat(curOdd))
        {
            CreateQte();
        }
        else
        {
            WaitTime();
        }
    }

    public static float GetDmgFactor()
    {
        float parm = 0f;
        
        // The factor is only the buff value, 0 when no buff applies.
        parm += BuffModelManager.GetValue(BuffType.超级订单突破口加成);

        if (parm > 0f)
        {
            Debug.Log("超级订单突破口加成 " + parm);
        }
        return parm;
    }

    public Transform GetQte()
    {
        return obj.transform;
    }

    public void CreateForce()
    {
        List<ModelFloor> floors = FloorData.instance.GetUnlockFloors();
        // Without an unlocked floor no QTE is created; with one, CreateQte's boss-flow and enemy
        // checks still apply.
        if (floors.Count > 0)
        {
            CreateQte();
        }
    }

    //=================================================================================================
    // 测试用
    //=================================================================================================
    [ContextMenu("创建QTE")]
    public void KMDebug()
    {
        Debug.Log(" ---------KMDebug----------", this.gameObject);
        CreateQte();
    }

    public void KMEditor()
    {
        Debug.Log(" ---------KMEditor----------SetEnable", this.gameObject);
    }
}
