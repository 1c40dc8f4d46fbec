/*
 * Drives one pooled NPC's life on a floor. InitToPos rolls a random look and places the NPC under
 * the floor view, and InitToDoor then walks it from the door to its slot through a KMTime counter
 * that calls MoveToTarget. While it stays, UpdateNormalState, called each frame by the floor,
 * counts down its stay and switches between idle, sleep and anger states and random turns. When
 * the stay ends it walks back, and Hide hands it to the floor for reuse; a dialog started by
 * PlayDialog pauses all of this until its time runs out.
 */
using UnityEngine;
[System.Serializable]
public class Npc_AnimCtrl : MonoBehaviour
{
    /// <summary>
    /// SetState casts the index from KMTools.Odds straight to this enum, so Idle must stay 0, Sleep
    /// 1 and Wtf 2.
    /// </summary>
    public enum State
    {
        Idle,
        Sleep,
        Wtf
    }
    //---缓存类---
    #region -缓存类-
    //---解决自动查找问题---
    [SerializeField]
    Anim_RoleCtrl anim;
    [SerializeField]
    ExpressionCtrl expressionCtrl;
    [SerializeField]
    FloorSort sortFloor;
    #endregion 缓存类

    #region -随机状态-
    /// <summary>
    /// Countdowns in seconds, reduced by Time.deltaTime in UpdateNormalState; turnTimeParam starts
    /// at zero, so the first idle tick rolls a turn.
    /// </summary>
    private float stayTimeParam;
    private float stateTimeParam;
    private float turnTimeParam;
    #endregion
    /// <summary>
    /// Positive while a dialog is showing; it blocks the stay, state and turn countdowns.
    /// </summary>
    private float dialogTimeParam;
    public bool isMoving { get; private set; }
    public bool isExit { get; private set; }
    private static float Speed { get { return GlobalParms.GetFloat("npcMoveSpeed"); } }
    private static float StayMinTime
    {
        get
        {
            return GlobalParms.GetFloat("npcStayMinTime");
        }
    }
    private static float StayMaxTime
    {
        get
        {
            return GlobalParms.GetFloat("npcStayMaxTime");
        }
    }
    private static float RareIdle { get { return GlobalParms.GetFloat("npcBodyIdleRare"); } }
    private static float RareSleep { get { return GlobalParms.GetFloat("npcBodySleepRare"); } }
    private Vector3 startPos;
    private Vector3 moveToPos;
    private FloorView_Normal curFloor;
    public State curState = State.Idle;
    [SerializeField]
    bool isTestInitByStart = false;
    /// <summary>
    /// Set only in Start; MoveToTarget and MoveToDoor do nothing until it is set.
    /// </summary>
    Transform m_trans;

    // Use this for initialization
    void Start()
    {

        m_trans = transform;
        if (isTestInitByStart)
        {
            int id = StaticJson<StaticRoleNPCRes>.Instance().GetRandomRes();
            anim.Init(id);
            bool isMan = StaticJson<StaticRole>.Instance().GetSex(id) == 1;
            expressionCtrl.InitSex(isMan);
            anim.HideHead();
        }
    }

    public void InitToDoor(FloorView_Normal floor, Vector3 toPos)
    {
        expressionCtrl.Hide();

        HideExpression();
        isExit = false;
        // The stay is counted from now and includes the walk in, because UpdateNormalState
        // decrements it whether or not the NPC is moving.
        stayTimeParam = Random.Range(StayMinTime, StayMaxTime);
        ModelFloor floorData = floor.model;
        // isLeftDoor picks which door the walk starts from; InitToPos then parents the NPC and
        // sets this same local position again under the new parent.
        startPos = FloorNpcCtrl.instance.GetStartPos(floorData.isLeftDoor);
        transform.localPosition = startPos;
        InitToPos(floor, startPos);
        moveToPos = toPos;
        float curDistance = Vector3.Distance(startPos, moveToPos);
        // Keeps a constant speed: a 3-unit walk at speed 1.5 lasts 2 seconds.
        float time = curDistance / Speed;
        // isLeft is true when the start X is greater than the target X, so the NPC faces its
        // walking direction.
        SetDir(startPos.x - moveToPos.x > 0);
        anim.Play(ResDancerAnim.instance.animNpcMove, WrapMode.Loop);
        isMoving = true;
        // Zero makes the first tick after arrival pick a body state at once.
        stateTimeParam = 0;
        KMTime.AddTimeCount(time, MoveToTarget);
    }

    public void InitToPos(FloorView_Normal floor, Vector3 pos)
    {

        // Each use rolls a new random appearance and chooses the expression set from that role's
        // sex, where sex value 1 counts as man.
        int id = StaticJson<StaticRoleNPCRes>.Instance().GetRandomRes();
        anim.Init(id);
        bool isMan = StaticJson<StaticRole>.Instance().GetSex(id) == 1;
        expressionCtrl.InitSex(isMan);
        anim.HideHead();

        curFloor = floor;
        // The parent is set before localPosition so the position is taken in the floor view's
        // space.
        transform.SetParent(floor.ParentView.transform);
        transform.localPosition = pos;
        gameObject.SetActive(true);
        if (sortFloor)
        {
            sortFloor.Refresh();
        }
    }
    void MoveToTarget(float cur, float sum)
    {
        if (m_trans && gameObject.activeSelf)
        {
            // cur/sum runs from 0 to 1 over the counter, moving the NPC linearly; isMoving clears
            // only on the call where cur equals sum.
            transform.localPosition = Vector3.Lerp(startPos, moveToPos, cur / sum);
            if (cur == sum)
            {
                isMoving = false;
            }
            if (sortFloor)
            {
                sortFloor.Refresh();
            }
        }
    }
    public void UpdateNormalState()
    {
        if (!isExit)
        {
            if (dialogTimeParam > 0)
            {
                dialogTimeParam -= Time.deltaTime;
                if (dialogTimeParam <= 0)
                {
                    StopDialog();
                }
                // Returning here also pauses the stay countdown for the length of the dialog.
                return;
            }
            stayTimeParam -= Time.deltaTime;
            if (stayTimeParam <= 0)//开始退场
            {
                // Faces the opposite way from the walk in, and the return takes the same time
                // because it covers the same distance. Setting isExit makes later calls do
                // nothing.
                SetDir(startPos.x - moveToPos.x < 0);
                anim.Play(ResDancerAnim.instance.animNpcMove, WrapMode.Loop);
                isExit = true;
                isMoving = true;
                float curDistance = Vector3.Distance(startPos, moveToPos);
                float time = curDistance / Speed;
                KMTime.AddTimeCount(time, MoveToDoor);
            }
            else if (!isMoving)
            {
                // Body states and turns only change once the NPC stands still.
                stateTimeParam -= Time.deltaTime;
                if (stateTimeParam <= 0)
                {
                    SetState();
                }
                turnTimeParam -= Time.deltaTime;
                if (turnTimeParam <= 0)
                {
                    RandomTurn();
                }
            }
        }

    }
    public void SetDir(bool isLeft)
    {
        var trans = transform;
        Vector3 scale = trans.localScale;
        // The sign of scale.x encodes direction, negative for left, while its magnitude is kept.
        scale.x = Mathf.Abs(scale.x);
        if (isLeft)
        {
            scale.x = -scale.x;
        }
        trans.localScale = scale;
    }
    private void RandomTurn()
    {
        // Flips with the configured chance, and re-rolls the next turn delay either way.
        if (KMTools.OddsByFloat(GlobalParms.GetFloat("npcTurnRare")))
        {
            Vector3 scale = transform.localScale;
            scale.x = -scale.x;
            transform.localScale = scale;
        }
        turnTimeParam = Random.Range(GlobalParms.GetFloat("npcTurnMinTime"),
            GlobalParms.GetFloat("npcTurnMaxTime"));
    }

    private void SetState()
    {
        curState = (State)KMTools.Odds(RareIdle, RareSleep);
        // Each state sets its own duration range, after which the next tick rolls a new state.
        switch (curState)
        {
            case State.Idle:
                PlayIdle();
                expressionCtrl.Hide();
                stateTimeParam = Random.Range(GlobalParms.GetFloat("npcBodyIdleMinTime"),
               GlobalParms.GetFloat("npcBodyIdleMaxTime"));
                break;
            case State.Sleep:
                expressionCtrl.ShowNpcExp(ExpressionNPC.Sleepy);
                anim.CrossFade(ResDancerAnim.instance.animNpcSleep, WrapMode.Loop);
                stateTimeParam = Random.Range(GlobalParms.GetFloat("npcBodySleepMinTime"),
               GlobalParms.GetFloat("npcBodySleepMaxTime"));
                break;
            case State.Wtf:
                PlayWtf();
                expressionCtrl.ShowNpcExp(ExpressionNPC.Anger);
                stateTimeParam = Random.Range(GlobalParms.GetFloat("npcBodyWtfMinTime"),
               GlobalParms.GetFloat("npcBodyWtfMaxTime"));
                break;
        }

    }


    public void PlayWtf()
    {
        anim.CrossFade(ResDancerAnim.instance.animNpcWtf, WrapMode.Loop);
    }

    public void PlayIdle()
    {
        anim.CrossFade(ResDancerAnim.instance.animNpcIdle, WrapMode.Loop);
    }

    public void PlayExpression(ExpressionNPC e)
    {
        expressionCtrl.ShowNpcExp(e);
    }

    public void HideExpression()
    {
        expressionCtrl.Hide();
    }

    void MoveToDoor(float cur, float sum)
    {
        if (m_trans && gameObject.activeSelf)
        {
            // Walks from the slot back to startPos; at the end, Hide runs 0.1 s later through
            // Invoke.
            transform.localPosition = Vector3.Lerp(moveToPos, startPos, cur / sum);
            if (sortFloor)
            {
                sortFloor.Refresh();
            }
            if (cur == sum)
            {
                Invoke("Hide", 0.1f);
                isMoving = false;
            }
        }
    }

    void Hide()
    {
        // Without a floor the NPC stays active and is not handed back.
        if (curFloor)
        {
            gameObject.SetActive(false);
            curFloor.NpcCtrl.AddToGc(this);
        }
    }

    public void PlayDialog(float time)
    {
        if (curFloor == null)
        {
            // Covers NPCs that never got a floor through InitToPos by searching the parents.
            curFloor = KMTools.FindInParents<FloorView_Normal>(gameObject);
        }
        if (curFloor)
        {
            dialog = curFloor.ShowDialog(anim, true);
        }

        HideExpression();
        anim.CrossFade(ResDancerAnim.instance.animNpcTalk,WrapMode.Loop);
        // UpdateNormalState counts this down and calls StopDialog at zero.
        dialogTimeParam = time;
    }

    FloorDialog dialog;
    private void StopDialog()
    {
        // Reverts to idle only if a dialog was actually shown; otherwise the talk animation keeps
        // playing.
        if (curFloor && dialog)
        {
            curFloor.HideDialog();
            dialog = null;
            PlayIdle();
        }

    }

    #region -KM Api-
    #region -方法开放-
    public void KMDebug()
    {
        Debug.Log(" ---------KMDebug----------", this.gameObject);
    }
    public void KMEditor()
    {
        Debug.Log(" ---------KMEditor----------", this.gameObject);
    }
    #endregion -方法开放-
    #endregion
}
