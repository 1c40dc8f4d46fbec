/*
 * Shows the player's dancers during the DancerTrain and DancerHandBook flows and steps their
 * animation on each rhythm beat. On entering those flows it activates one controller per PVP role
 * slot, loads the player's action key list and starts at the first clip of the first key. Each
 * beat plays the current clip on all controllers and advances the index. Past the last clip of a
 * set, it wraps to 0 and switches to a different random key.
 */
using System.Collections.Generic;
using UnityEngine;
using ZenveRix;

public class TrainDanceView : MonoBehaviour {

    [SerializeField] Anim_RoleCtrl[] myRoles;

    [SerializeField, DisableEdit] AnimationClip playerClip;
    [SerializeField, DisableEdit] List<string> playerAnimKeys;
    [SerializeField, DisableEdit] int playerKeyIndex;
    [SerializeField] AnimsForMeasure playerAFM;
    int playerClipIndex
    {
        get
        {
            return mCurClipIndex;
        }
        set
        {
            mCurClipIndex = value;
            // E.g. with 4 clips, advancing from index 3 to 4 wraps to 0 and loads a new animation
            // set before clip 0 is taken from it.
            if (mCurClipIndex >= playerAFM.clips.Count)
            {
                mCurClipIndex = 0;
                playerKeyIndex = GetPlayerRandomKey(playerKeyIndex);
                playerAFM = ResourcesInstance<ResDancerAnim>.instance.GetAnims(playerAnimKeys[playerKeyIndex]);
            }

            playerClip = playerAFM.clips[mCurClipIndex];
        }
    }
    [SerializeField, DisableEdit] int mCurClipIndex;

    public static TrainDanceView instance;

    void Awake()
    {
        instance = this;
    }

    void Start () {
        // Both handlers run on the same event in subscription order, so EnterDance activates the
        // view before OnPlay sets up clips. Subscriptions made here stay while the object is
        // inactive, which lets EnterDance re-activate it.
        BattleFlow.eventOnFlowEnter += EnterDance;
        BattleFlow.eventOnFlowEnter += OnPlay;
        RhythmFlowCtrl.eventOnAllTipEvent += OnPlayBeat;
        
	}

    void OnDestroy()
    {
        BattleFlow.eventOnFlowEnter -= EnterDance;
        BattleFlow.eventOnFlowEnter -= OnPlay;
        RhythmFlowCtrl.eventOnAllTipEvent -= OnPlayBeat;
    }

    bool IsCurFlow(BattleFlowType tp)
    {
        return tp == BattleFlowType.DancerTrain || tp == BattleFlowType.DancerHandBook;
    }

    void EnterDance(BattleFlowType tp)

    {
        if (IsCurFlow(tp))
        {
            gameObject.SetActive(true);
            for (int i = 0; i < myRoles.Length; i++)
            {
                // Role slot i maps to controller i; slots without a role hide their controller.
                ModelRole model = PVPData.instance.GetRole(i);
                Anim_RoleCtrl ctrl = myRoles[i];
                if (model != null)
                {
                    ctrl.gameObject.SetActive(true);
                    ctrl.Init(model);
                    ctrl.Play(ResourcesInstance<ResDancerAnim>.instance.animBase, WrapMode.Default);
                }
                else
                {
                    ctrl.gameObject.SetActive(false);
                }
            }
        }
        else
        {
            if (gameObject.activeSelf) gameObject.SetActive(false);
        }
    }

    public void ResetAnim()
    {
        for (int i = 0; i < myRoles.Length; i++)
        {
            Anim_RoleCtrl ctrl = myRoles[i];
            if (ctrl.gameObject.activeSelf)
            {
                ctrl.Play(ResourcesInstance<ResDancerAnim>.instance.animIdleByOnePer, WrapMode.Default);
            }
        }
    }

    // 获取随机的动作
    int GetPlayerRandomKey(int removeId)
    {
        int keyId = Random.Range(0, playerAnimKeys.Count);
        // Rerolls recursively until the key differs from removeId; with only one key it returns
        // that key.
        if (keyId != removeId || playerAnimKeys.Count <= 1) { return keyId; }
        else { return GetPlayerRandomKey(removeId); }
    }

    private void OnPlay(BattleFlowType tp)
    {
        if (IsCurFlow(tp))
        {
            playerAnimKeys = PVPData.instance.GetAcions();

            playerKeyIndex = 0;
            playerAFM = ResourcesInstance<ResDancerAnim>.instance.GetAnims(playerAnimKeys[playerKeyIndex]);

            playerClipIndex = 0;
        }
    }

    private void OnPlayBeat(int index)
    {
        // Beats are ignored outside the two dance flows.
        if(BattleFlow.IsFlow(BattleFlowType.DancerTrain) || BattleFlow.IsFlow(BattleFlowType.DancerHandBook))
        {
            for (int i = 0; i < myRoles.Length; i++)
            {
                // Every controller is sent the clip, including ones hidden for empty role slots.
                myRoles[i].Play(playerClip, WrapMode.Default);
            }
            playerClipIndex++;
        }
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
