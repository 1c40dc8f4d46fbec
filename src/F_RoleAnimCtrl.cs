/*
 * Drives every registered floor role animation from battle flow events. Animations register
 * through the static AddAnim and RemoveAnim, so the list exists independently of any controller
 * instance. The instance subscribes to BattleFlow in Start, switches roles to boss or normal poses
 * on flow entry, sets a happy or sad expression when a boss fight ends, and ticks state events
 * each frame only during normal stages.
 */
using UnityEngine;
using System.Collections.Generic;

public class F_RoleAnimCtrl : MonoBehaviour
{
    public static F_RoleAnimCtrl instance;
    [SerializeField]
    BattleFlowType curFlowType;

    static List<Anim_FloorRole> listAnims = new List<Anim_FloorRole>();
    // Use this for initialization
    void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    void Start ()
    {
        // Subscribing in Start and unsubscribing in OnDestroy keeps a destroyed controller from
        // still receiving flow events.
        BattleFlow.eventOnFlowEnter += OnEnter;
        BattleFlow.eventOnBossFlowFinished += OnBossFinished;
    }

    void OnDestroy()
    {
        BattleFlow.eventOnFlowEnter -= OnEnter;
        BattleFlow.eventOnBossFlowFinished -= OnBossFinished;
    }

    void OnEnter(BattleFlowType tp)
    {
        curFlowType = tp;

        for(int i = 0; i < listAnims.Count; i++)
        {
            Anim_FloorRole anim = listAnims[i];
            // Boss entry wins; in any other flow roles go back to normal unless a dancer flow is
            // running, in which case their current animation is left as it is.
            if( curFlowType == BattleFlowType.BossInTime)
            {
                anim.SetToBoss();
            }
            else if(!BattleFlow.IsDancerFlow())
            {
                anim.SetToNormal();
            }
        }
    }

    void OnBossFinished(bool isWin)
    {
        // A win gives Happy and a loss gives Sad to every registered role.
        ExpressionMain main = ExpressionMain.Happy;
        if(!isWin)
        {
            main = ExpressionMain.Sad;
        }

        for(int i = 0; i < listAnims.Count; i++)
        {
            Anim_FloorRole anim = listAnims[i];
            anim.SetToState(main);
        }
    }

    void Update()
    {
        if(curFlowType == BattleFlowType.NormalRepeatStage
            || curFlowType == BattleFlowType.NormalStage)
        {
            for(int i = 0; i < listAnims.Count; i++)
            {
                Anim_FloorRole anim = listAnims[i];
                anim.UpdateStateEvent();
            }
        }
    }


    public static void AddAnim(Anim_FloorRole a)
    {
        // Duplicate registrations are ignored, so each animation is ticked at most once per frame.
        if(!listAnims.Contains(a))
        {
            listAnims.Add(a);
        }
    }

    public static void RemoveAnim(Anim_FloorRole a)
    {
        if(listAnims.Contains(a))
        {
            listAnims.Remove(a);
        }
    }

    public void KMDebug()
    {
        Debug.Log(" ---------KMDebug----------", gameObject);
    }

    public void KMEditor()
    {
        Debug.Log(" ---------KMEditor----------", gameObject);
    }
}
