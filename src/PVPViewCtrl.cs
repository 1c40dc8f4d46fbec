/*
 * Drives the player's and the opponent's dancer models during a dancer battle. On entering the
 * battle flow, it fills the role slots from local and server PVP data and shows the container;
 * other flows hide it. When music starts, each side loads its action keys and the first clip set.
 * Each tip event plays the current clip on all of a side's roles and steps to the next clip,
 * switching to a different random key set when a set runs out. The finish event plays win and lose
 * clips, mirrored between the two sides.
 */
using ZenveRix;
using System.Collections.Generic;
using UnityEngine;

public class PVPViewCtrl : MonoBehaviour {
    [SerializeField]
    private Anim_RoleCtrl[] myRoles;

    [SerializeField]
    private Anim_RoleCtrl[] enemyRoles;

    [DisableEdit]
    [SerializeField]
    private AnimationClip playerClip;

    /// <summary>
    /// Player-side action keys loaded in OnPlay; each key names a clip set fetched from
    /// ResDancerAnim.
    /// </summary>
    [DisableEdit]
    [SerializeField]
    private List<string> playerAnimKeys;

    [DisableEdit]
    [SerializeField]
    private int playerKeyIndex;

    [SerializeField]
    private AnimsForMeasure playerAFM;

    [DisableEdit]
    [SerializeField]
    private int mCurClipIndex;

    /// <summary>
    /// Setting the index also sets playerClip. Stepping past the last clip wraps to 0 after loading
    /// another key's set: with four clips, 3 + 1 = 4 wraps to clip 0 of the new set.
    /// </summary>
    private int playerClipIndex {
        get {
            return mCurClipIndex;
        }
        set {
            mCurClipIndex = value;

            if (mCurClipIndex >= playerAFM.clips.Count) {
                mCurClipIndex = 0;

                playerKeyIndex = GetPlayerRandomKey(playerKeyIndex);
                playerAFM = ResDancerAnim.instance.GetAnims(playerAnimKeys[playerKeyIndex]);
            }
            playerClip = playerAFM.clips[mCurClipIndex];
        }
    }

    [SerializeField]
    private GameObject parent;

    [DisableEdit]
    [SerializeField]
    private AnimationClip enemyClip;

    [DisableEdit]
    [SerializeField]
    private List<string> enemyAnimKeys;

    [DisableEdit]
    [SerializeField]
    private int enemyKeyIndex;

    [SerializeField]
    private AnimsForMeasure enemyAFM;

    [DisableEdit]
    [SerializeField]
    private int mEnemyClipIndex;

    /// <summary>
    /// Same wrap-and-reload rule as playerClipIndex, applied to the enemy side.
    /// </summary>
    private int enemyClipIndex {
        get {
            return mEnemyClipIndex;
        }
        set {
            mEnemyClipIndex = value;
            if (mEnemyClipIndex >= enemyAFM.clips.Count) {
                mEnemyClipIndex = 0;

                enemyKeyIndex = GetEnemyRandomKey(enemyKeyIndex);
                enemyAFM = ResDancerAnim.instance.GetAnims(enemyAnimKeys[enemyKeyIndex]);
            }
            enemyClip = enemyAFM.clips[mEnemyClipIndex];
        }
    }

    public static PVPViewCtrl instance;

    private void Awake() {
        instance = this;
    }

    /// <summary>
    /// Handlers stay subscribed from Start until OnDestroy, including while the object is inactive.
    /// OnPlay and OnPlayBeat check the battle flow themselves.
    /// </summary>
    private void Start() {
        BattleFlow.eventOnFlowEnter += EnterDance;
        BattleFlow.eventOnDancerFlowFinished += OnFinished;

        RhythmMusic.eventOnPlay += OnPlay;
        RhythmFlowCtrl.eventOnAllTipEvent += OnPlayBeat;
    }

    private void OnDestroy() {
        BattleFlow.eventOnFlowEnter -= EnterDance;
        BattleFlow.eventOnDancerFlowFinished -= OnFinished;
        RhythmMusic.eventOnPlay -= OnPlay;
        RhythmFlowCtrl.eventOnAllTipEvent -= OnPlayBeat;
    }

    /// <summary>
    /// Rerolls until the index differs from removeId. With one key or none it returns 0, and with
    /// two keys it always returns the other one.
    /// </summary>
    private int GetPlayerRandomKey(int removeId) {
        if (playerAnimKeys.Count <= 1) return 0;
        int nextId = Random.Range(0, playerAnimKeys.Count);
        if (nextId != removeId) return nextId;
        return GetPlayerRandomKey(removeId);
    }

    private int GetEnemyRandomKey(int removeId) {
        if (enemyAnimKeys.Count <= 1) return 0;
        int nextId = Random.Range(0, enemyAnimKeys.Count);
        if (nextId != removeId) return nextId;
        return GetEnemyRandomKey(removeId);
    }
    /// <summary>
    /// The AFM fields are assigned before the index setters run because those setters read clips
    /// from them. Setting an index to 0 also loads the first clip that OnPlayBeat plays.
    /// </summary>
    private void OnPlay(RhythmMusic music) {
        if (BattleFlow.IsFlow(BattleFlowType.DancerBattle)) {
            playerAnimKeys = LocalString<PVPData, ED_PvpData>.instance.GetAcions();

            playerKeyIndex = 0;
            playerAFM = ResDancerAnim.instance.GetAnims(playerAnimKeys[playerKeyIndex]);
            playerClipIndex = 0;

            enemyAnimKeys = LocalString<PVPServerData, ED_ServerData>.instance.GetAcions();
            enemyKeyIndex = 0;
            enemyAFM = ResDancerAnim.instance.GetAnims(enemyAnimKeys[enemyKeyIndex]);
            enemyClipIndex = 0;
        }
    }

    /// <summary>
    /// Plays first and advances afterwards, so the first tip event after OnPlay uses clip 0.
    /// </summary>
    private void OnPlayBeat(int index) {
        if (BattleFlow.IsFlow(BattleFlowType.DancerBattle)) {
            for (int i = 0; i < myRoles.Length; i++) {
                myRoles[i].Play(playerClip);
            }

            for (int i = 0; i < enemyRoles.Length; i++) {
                enemyRoles[i].Play(enemyClip);
            }

            playerClipIndex++;
            enemyClipIndex++;
        }
    }

    /// <summary>
    /// Runs for any flow. Each role plays the idle clip, then after a random 0.01-0.5 s delay loops
    /// its win or lose clip, so roles don't move in unison. Enemies get the opposite result.
    /// </summary>
    private void OnFinished(bool isWin) {
        AnimationClip wingClip = ResDancerAnim.instance.animRoleWin;
        AnimationClip loseClip = ResDancerAnim.instance.animRoleLose;

        for (int i = 0; i < myRoles.Length; i++) {
            float time = Random.Range(0.01f, 0.5f);
            myRoles[i].Play(ResDancerAnim.instance.animIdleByOnePer);
            myRoles[i].PlayWaitForTime(isWin ? wingClip : loseClip, time, WrapMode.Loop);
        }

        for (int i = 0; i < enemyRoles.Length; i++) {
            float time = Random.Range(0.01f, 0.5f);
            enemyRoles[i].Play(ResDancerAnim.instance.animIdleByOnePer);
            enemyRoles[i].PlayWaitForTime(isWin ? loseClip : wingClip, time, WrapMode.Loop);
        }
    }

    /// <summary>
    /// Inspector context-menu entries for previewing the finish animations.
    /// </summary>
    [ContextMenu("测试胜利动画")]
    private void TestOnWin() {
        OnFinished(true);
    }

    [ContextMenu("测试失败动画")]
    private void TestOnLose() {
        OnFinished(false);
    }

    #region 显隐

    /// <summary>
    /// Runs on every flow entry; for any other flow it only hides the container, and only if it is
    /// showing. Player slot i comes from GetRole(i) and enemy slot i from curRoles[i]; a null role
    /// hides that slot.
    /// </summary>
    public void EnterDance(BattleFlowType tp) {
        if (tp == BattleFlowType.DancerBattle) {
            parent.SetActive(true);

            for (int i = 0; i < myRoles.Length; i++) {
                ModelRole role = LocalString<PVPData, ED_PvpData>.instance.GetRole(i);
                Anim_RoleCtrl ctrl = myRoles[i];

                if (role != null) {
                    ctrl.gameObject.SetActive(true);
                    ctrl.Init(role);

                    ctrl.Play(ResDancerAnim.instance.animIdleByOnePer);
                    ctrl.Play(ResDancerAnim.instance.animBase, WrapMode.Default);
                } else {
                    ctrl.gameObject.SetActive(false);
                }
            }

            for (int i = 0; i < enemyRoles.Length; i++) {
                ModelRole role = LocalString<PVPServerData, ED_ServerData>.instance.curRoles[i];
                Anim_RoleCtrl ctrl = enemyRoles[i];

                if (role != null) {
                    ctrl.gameObject.SetActive(true);
                    ctrl.Init(role);

                    ctrl.Play(ResDancerAnim.instance.animIdleByOnePer);
                    ctrl.Play(ResDancerAnim.instance.animBase, WrapMode.Default);
                } else {
                    ctrl.gameObject.SetActive(false);
                }
            }
        } else if (parent.activeSelf) {
            parent.SetActive(false);
        }
    }

    #endregion 显隐

    #region KM DEBUG

    /// <summary>
    /// Passing the game object as context lets the console entry highlight it.
    /// </summary>
    public void KMDebug() {
        Debug.Log(" ---------KMDebug----------", gameObject);
    }

    public void KMEditor() {
        Debug.Log(" ---------KMEditor----------", gameObject);
    }

    #endregion KM DEBUG
}
