/*
 * Picks one hero animation from four flags fed by skill, long-tap, enemy-spawn and boss-finish
 * events, and plays its clip only when the chosen state changes. Every handler updates its flag
 * and then calls SetState, so the flags are the only shared state and the latest event decides the
 * result. Start subscribes and syncs the skill flag from the current skill; OnDestroy removes the
 * same four handlers.
 */
using UnityEngine;
using ZenveRix;

public class HeroAnimCtrl : MonoBehaviour {

    public enum State
    {
        idle,
        work,
        crazy,
        money,
    }

    [SerializeField]
    private Animator animator;

    [SerializeField, DisableEdit]
    private bool hasSkill;

    [SerializeField, DisableEdit]
    private bool isBoss;
    [SerializeField, DisableEdit]
    private bool isLongTap;
    [SerializeField, DisableEdit]
    private bool isDrop;

    /// <summary>
    /// Starts as idle, the enum default, so a first SetState that resolves to idle plays no clip.
    /// </summary>
    State curState;
    // Use this for initialization
    void Start () {
        WheelSkillManager.eventOnSkill += OnSkill;
        InputListener.eventOnLongTap += OnLongTap;
        EnemyManager.eventOnCreateEnemy += OnCreateEnemy;
        BattleFlow.eventOnBossFlowFinished += OnFinishBoss;
        OnSkill(WheelSkillManager.instance.curSkill);
    }

	void OnDestroy () {
        WheelSkillManager.eventOnSkill -= OnSkill;
        InputListener.eventOnLongTap -= OnLongTap;
        EnemyManager.eventOnCreateEnemy -= OnCreateEnemy;
        BattleFlow.eventOnBossFlowFinished -= OnFinishBoss;
    }

    void OnSkill(ModelPassiveSkillWheel s)
    {
        hasSkill = s != null;
        SetState();
    }

    void OnFinishBoss(bool isWin)
    {
        isBoss = false;
        SetState();
    }

    void OnCreateEnemy(EnemyBase eb)
    {
        // Each new enemy overwrites both flags, so a non-boss spawn also clears the boss look.
        isBoss = eb.isBoss;
        isDrop = eb.mData.isBoxDrop;
        SetState();
    }

    void OnLongTap(bool isLong)
    {
        isLongTap = isLong;
        SetState();
    }

    void SetState()
    {
        State tmp = State.idle;
        // Speed is reset on every call, so doubled speed lasts only while both skill and long tap
        // hold.
        animator.speed = 1;
        // Priority is boss, then box drop, then skill or long tap, then idle; e.g. a boss enemy
        // that also drops a box still plays CrazyWork.
        if (isBoss)
        {
            tmp = State.crazy;
        } else if (isDrop) {
            tmp = State.money;
        }else
        if (hasSkill || isLongTap)
        {
            tmp = State.work;
            if (hasSkill && isLongTap)
            {
                animator.speed = 2;
            }
        }
        else
        {
            tmp = State.idle;
        }

        if (curState != tmp)
        {
            curState = tmp;
            switch (curState)
            {
                case State.idle:
                    animator.Play("Idle");
                    break;

                case State.work:
                    animator.Play("Work");
                    break;

                case State.crazy:
                    animator.Play("CrazyWork");
                    break;
                case State.money:
                    animator.Play("Bossmoney");
                    break;
            }
        }
    }
}
