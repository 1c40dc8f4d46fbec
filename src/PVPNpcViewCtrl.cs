/*
 * Fills a PVP dance view with a crowd of background NPCs and animates them in time with the music.
 * Show(index) waits 0.1 s, then places three to five pooled NPCs at random spots taken from
 * views[index]. Combo events set a target State, and music updates count down intervals derived
 * from the current BPM. CallByBeat applies a change of state only when an interval ends. The
 * dancer-flow finish event overrides this with a jump loop on a win and a base loop on a loss.
 */
using ZenveRix;
using System.Collections.Generic;
using UnityEngine;

public class PVPNpcViewCtrl : MonoBehaviour {
    /// <summary>
    /// Crowd moods chosen by combo count. head and jump animate only the NPCs picked into tmpList,
    /// while headAll and jumpAll animate every shown NPC.
    /// </summary>
    public enum State {

        idle,
        head,
        headAll,
        jump,
        jumpAll
    }

    [DisableEdit]
    [SerializeField]
    private State state;

    [SerializeField]
    private Anim_RoleCtrl prbNpc;

    [SerializeField]
    private PVPNpcViewer[] views;

    #region 动画变量

    [DisableEdit]
    [SerializeField]
    private float timeParam;

    [DisableEdit]
    [SerializeField]
    private float waitTimeParam;

    /// <summary>
    /// Set by the last instance to run Awake; the static Show does nothing while it is unset.
    /// </summary>
    public static PVPNpcViewCtrl instance;

    /// <summary>
    /// View slot stored by OnShow and read by the delayed Show as an index into views.
    /// </summary>
    private int index;

    /// <summary>
    /// State last applied by CallByBeat; an interval only changes animations when state differs
    /// from it.
    /// </summary>
    [DisableEdit]
    [SerializeField]
    private State preState;

    /// <summary>
    /// Pool of every NPC created so far, grown by GetNpc and reused across shows. NPCs beyond the
    /// current count are deactivated, not destroyed.
    /// </summary>
    [SerializeField]
    private List<Anim_RoleCtrl> curlist= new List<Anim_RoleCtrl>();

    /// <summary>
    /// NPCs active in the current show; the animation methods only touch these.
    /// </summary>
    [DisableEdit]
    [SerializeField]
    private List<Anim_RoleCtrl> curShow = new List<Anim_RoleCtrl>();

    /// <summary>
    /// Copied from RhythmManager when a show starts; the default of 10 gives a 12 s interval until
    /// then.
    /// </summary>
    [DisableEdit]
    [SerializeField]
    private int bpm = 10;

    /// <summary>
    /// One or two NPCs singled out for the head and jump states, rebuilt by ResetTmpList.
    /// </summary>
    private List<Anim_RoleCtrl> tmpList = new List<Anim_RoleCtrl>();

    /// <summary>
    /// Seconds between animation updates, two beats long: at 120 BPM this is 60 / 120 * 2 = 1 s.
    /// </summary>
    private float timeDis {
        get {
            return 60.0f / bpm * 2;
        }
    }

    /// <summary>
    /// Playback speed for looped clips. At 120 BPM it is 0.5 / 1 = 0.5, and at 60 BPM it is 0.25.
    /// </summary>
    private float animSpeed {
        get {
            return 0.5f / timeDis;
        }
    }

    #endregion 动画变量

    private void Awake() {
        instance = this;
    }

    private void OnEnable() {
        RhythmManager.eventOnMusicPlay += OnMusicUpdate;
        ComboManager.eventOnCombo += OnCombo;
        BattleFlow.eventOnDancerFlowFinished += OnFinished;
    }

    private void OnDisable() {
        RhythmManager.eventOnMusicPlay -= OnMusicUpdate;
        ComboManager.eventOnCombo -= OnCombo;
        BattleFlow.eventOnDancerFlowFinished -= OnFinished;
    }

    private void Start() {
    }

    public static void Show(int index) {
        if (instance) instance.OnShow(index);
    }

    /// <summary>
    /// Stores the slot, then schedules the layout method named Show through Invoke 0.1 s later.
    /// </summary>
    public void OnShow(int index) {
        this.index = index;
        Invoke("Show", 0.1f);
    }

    /// <summary>
    /// Resets timing so the first interval ends 3 s plus one interval after layout. Setting both
    /// state and preState to idle keeps that first interval from replaying anything.
    /// </summary>
    private void Show() {
        waitTimeParam = 3f;
        bpm = RhythmManager.instance.curBPM;
        timeParam = timeDis;
        
        state = State.idle;
        preState = state;

        curShow.Clear();

        // An out-of-range slot leaves curShow empty, so the beat and finish handlers animate
        // nothing; NPCs shown earlier are left as they are.
        if (index < views.Length) {
            // The integer Random.Range excludes its upper bound, so 3, 4 or 5 NPCs are shown.
            int show = UnityEngine.Random.Range(3, 6);
            PVPNpcViewer view = views[this.index];
            List<Transform> randoms = view.GetRandomList(show);

            // Loops over the larger of the new count and the pool size so surplus pooled NPCs are
            // hidden. For example, showing 3 from a pool of 5 activates indices 0-2 and
            // deactivates 3-4.
            int max = Mathf.Max(show, curlist.Count);
            for (int i = 0; i < max; i++) {
                var npc = GetNpc(i);
                if (i < show) {
                    npc.gameObject.SetActive(true);
                    npc.transform.position = randoms[i].position;
                    npc.InitByRandom();
                    npc.Play(ResDancerAnim.instance.animIdleByOnePer, WrapMode.Default);
                    npc.Play(ResDancerAnim.instance.animBase, WrapMode.Loop);

                    npc.RandomTurn();

                    curShow.Add(npc);
                } else {
                    npc.gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Takes effect at once instead of waiting for an interval, and leaves state and preState
    /// untouched.
    /// </summary>
    private void OnFinished(bool isWin) {
        if (isWin) {
            PlayAll(ResDancerAnim.instance.animDancerJump);
        } else {
            PlayAll(ResDancerAnim.instance.animBase);
        }
    }
    #region 动画处理

    /// <summary>
    /// Returns pooled NPC number index. If the pool is too short, it instantiates a child from
    /// prbNpc, appends it and recurses, so each level adds one NPC.
    /// </summary>
    private Anim_RoleCtrl GetNpc(int index) {
        if (index < curlist.Count) {
            return curlist[index];
        }
          Anim_RoleCtrl npc = gameObject.AddChild<Anim_RoleCtrl>(prbNpc, true, false);
            curlist.Add(npc);
            return GetNpc(index);
    }

    /// <summary>
    /// Ignored while the object is inactive. The ranges are: 0 idle, below 10 head, 10-19 headAll,
    /// 20-29 jump, 30 and up jumpAll. tmpList is re-picked only when entering head or jump, so the
    /// same NPCs stay singled out within that range.
    /// </summary>
    private void OnCombo(int combo) {
        if (!gameObject.activeSelf) return;
        if (combo == 0) {
            state = State.idle;
        } else if (combo < 10) {
            if (state != State.head) {
                state = State.head;
                ResetTmpList();
            }
        } else if (combo < 20) {
            state = State.headAll;
        } else if (combo < 30) {
            if (state != State.jump) {
                state = State.jump;
                ResetTmpList();
            }
      
        } else {
            state = State.jumpAll;
       
        }
    }

    /// <summary>
    /// Picks 1 or 2 distinct shown NPCs, never more than are shown.
    /// </summary>
    private void ResetTmpList() {
        tmpList.Clear();

        List<Anim_RoleCtrl> tmp = new List<Anim_RoleCtrl>();
        tmp.AddRange(curShow);

        int tmpCount = Mathf.Min(UnityEngine.Random.Range(1, 3), tmp.Count);
        for (int i = 0; i < tmpCount; i++) {
            int index = UnityEngine.Random.Range(0, tmp.Count);
            tmpList.Add(tmp[index]);
            tmp.RemoveAt(index);
        }
    }

    /// <summary>
    /// Advanced by the music-play event using Time.deltaTime as the step; nothing counts down
    /// during the initial wait.
    /// </summary>
    private void OnMusicUpdate(int sam) {
        if (gameObject.activeSelf) {
            if (waitTimeParam > 0) {
                waitTimeParam -= Time.deltaTime;
                return;
            }

            timeParam -= Time.deltaTime;
            if (timeParam <= 0) {
                CallByBeat();
                // Adding the interval instead of resetting carries the overshoot forward so
                // intervals stay evenly spaced. For example, -0.02 with a 1 s interval becomes
                // 0.98.
                timeParam += timeDis;
            }
        }
    }

    /// <summary>
    /// Changes of state are applied only here, so several combo changes within one interval
    /// collapse into the last one.
    /// </summary>
    private void CallByBeat() {
        if (preState != state) {
            preState = state;

            switch (state) {
                case State.idle:
                    PlayAll(ResDancerAnim.instance.animBase);
                    break;
                case State.jump:
                    for (int i = 0; i < curShow.Count; i++) {
                        if (tmpList.Contains(curShow[i])) {
                            curShow[i].Play(ResDancerAnim.instance.animDancerJump, WrapMode.Loop, animSpeed);
                        } else {
                            curShow[i].Play(ResDancerAnim.instance.animDancerHead, WrapMode.Loop, animSpeed);
                        }
                    }

                    break;
                case State.jumpAll:
                    PlayAll(ResDancerAnim.instance.animDancerJump);
                    break;
                case State.head:
                    for (int i = 0; i < curShow.Count; i++) {
                        if (tmpList.Contains(curShow[i])) {
                            curShow[i].Play(ResDancerAnim.instance.animDancerHead, WrapMode.Loop, animSpeed);
                        } else {
                            curShow[i].Play(ResDancerAnim.instance.animBase, WrapMode.Loop, animSpeed);
                        }
                    }
                    break;
                case State.headAll:
                    PlayAll(ResDancerAnim.instance.animDancerHead);
                    break;
            }
        }
    }

    /// <summary>
    /// Loops the clip on every shown NPC at animSpeed.
    /// </summary>
    private void PlayAll(AnimationClip clip) {
        for (int i = 0; i < curShow.Count; i++) {
            curShow[i].Play(clip, WrapMode.Loop, animSpeed);
        }
    }
    #endregion 动画处理
}
