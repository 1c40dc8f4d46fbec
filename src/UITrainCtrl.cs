/*
 * Drives guided rhythm training lessons 1 to 4. The static entry points set the lesson index and
 * skip flag, then restart the rhythm, combo and music through ReEnterTrain. musicIndex picks music
 * 1 to 4 when guided and 5 to 8 when skipped. While guided, beat events auto-play the lesson's
 * notes with finger or swipe animations. After beat 16 the rhythm pauses for the practice cue, and
 * 1.5 seconds later it resumes with the collider image off.
 */
using UnityEngine;
using ZenveRix;
using UnityEngine.UI;

public class UITrainCtrl : MonoBehaviour
{
    [SerializeField]
    private Image imgCollider;
    [SerializeField]
    private Animation animFinger;

    [SerializeField]
    private Animation animSwipe;

    [SerializeField]
    private Animation animJoin;

    /// <summary>
    /// Raised only by EnterNextTrain, after the next lesson has restarted.
    /// </summary>
    public static UITrainCtrl.DelOnTrainNext eventOnNext = null;

    // 是否跳过引导
    public static bool isSkipGuide = false;

    public static int lastExp { get { return mLExp; } set { mLExp = value; } }
    static int mLExp ;

    // 引导的最后一项
    public static int lastEnterIndex { get; private set; }

    // 歌曲索引
    public static int musicIndex {
        // Example: lesson 2 loads music 2 when guided and 6 when the guide is skipped.
        get {
            if (isSkipGuide) {
                return lastEnterIndex + 4;
            }
            else {
                return lastEnterIndex;
            }
        }
    }

    public static int LoseCount;
    
    // 是否引导阶段
    bool isGuide {
        // Every auto-play step is gated on this: the guide is not skipped and the current flow is
        // DancerTrain.
        get { return !isSkipGuide && BattleFlow.IsFlow(BattleFlowType.DancerTrain); }
    }
    //--------------------------------
    public delegate void DelOnTrainNext();
    //调用入口
    public static void EnterTrain(int EnterIndex)
    {
        lastEnterIndex = EnterIndex;
        // Every fresh entry starts guided.
        isSkipGuide = false;
        ReEnterTrain();
    }

    public static void EnterNextTrain() {
        lastEnterIndex++;
        // Advancing past lesson 4 leaves the flow instead, with the index left at 5.
        if (lastEnterIndex == 5) {
            Debug.Log("练习曲的最后一项已经通过");
            BattleFlow.ExitCurrentFlow();
            return;
        }
        isSkipGuide = false;
        ReEnterTrain();
        if (eventOnNext != null) {
            eventOnNext();
        }
    }

    public static void ReEnterTrain() {
        // musicIndex is read below, so isSkipGuide and lastEnterIndex must be set before this is
        // called.
        TrainDanceView.instance.ResetAnim();
        Singleton<RhythmManager>.instance.Stop();
        Singleton<RhythmFlowCtrl>.instance.InitGuideMusic(musicIndex);
        Singleton<ComboManager>.instance.ReInit();
        BattleFlow.Train();
        UIPopupCtrl.instance.HideAllWindow();
    }
    
    void Start()
    {
        RhythmFlowCtrl.eventOnBeat += OnBeat;
        RhythmFlowCtrl.eventExitBeat += OnExitBeat;
        BattleFlow.eventOnFlowEnter += OnEnter;
        ComboManager.eventOnHit += OnHit;
        // Applies the flow already active, since the subscription above misses an enter that
        // happened earlier.
        OnEnter(BattleFlow.curFlow.FlowType());
        // m_trans is static and serves as a liveness test in the timer callbacks; Unity treats a
        // destroyed transform as false, so they stop acting once this object is gone.
        m_trans = transform;
    }

    void OnDestroy()
    {
        RhythmFlowCtrl.eventOnBeat -= OnBeat;
        RhythmFlowCtrl.eventExitBeat -= OnExitBeat;
        BattleFlow.eventOnFlowEnter -= OnEnter;
        ComboManager.eventOnHit -= OnHit;
    }

    void OnHit(ComboType tp )
    {
        if (BattleFlow.IsFlow(BattleFlowType.DancerTrain) && Time.timeScale == 0)
        {
            Time.timeScale = 1f;
            Singleton<RhythmManager>.instance.Continue();
        }
    }

    void OnEnter(BattleFlowType tp)
    {
        if (tp == BattleFlowType.DancerTrain)
        {
            // The collider image is on only in guided runs; ContinueAndEnableInput turns it off
            // after the demonstration.
            if (isSkipGuide)
            {
                imgCollider.enabled = false;
            }
            else
            {
                imgCollider.enabled = true;
            }
            // Clearing joinObj lets OnJoinQteBeat treat the first join object of the new run as
            // new.
            joinObj = null;
        }
    }

    void OnBeat(int index)
    {
        if (isGuide)
        {
            if (lastEnterIndex == 1)
            {
                OnFourRhyBeat(index);
            }
            else if (lastEnterIndex == 2)
            {
                OnHitQteBeat(index);
            }
            else if (lastEnterIndex == 3)
            {
                OnSwipeQteBeat(index);
            }
            else if (lastEnterIndex == 4)
            {
                OnJoinQteBeat(index);
            }
        }
    }

    void OnExitBeat(int index)
    {
        // Beat 16 ends the auto-played half, so pausing here hands control to the player.
        if (isGuide && index == 16)
        {
            PauseAndWait();
        }
    }

    // 结束暂停期 允许输入 同时关闭collider
    void ContinueAndEnableInput() {
        Singleton<RhythmManager>.instance.Continue();
        imgCollider.enabled = false;
    }
    void PauseAndWait()
    {
        Singleton<RhythmManager>.instance.Pause();
        UIStage_Train.instance.ShowDemo();
        Invoke("ContinueAndEnableInput", 1.5f);
    }

    void OnFourRhyBeat(int index)
    {
        // Presses the latest four-beat object on beats 4, 8, 12 and 16.
        if (index == 4 || index == 8 || index == 12)
        {
            UIRhyFourBeatObj obj = UIRhyFourBeatPanel.lastObj;
            ShowTrainFinger(obj.transform.position);
            obj.OnPress();
        }
        else if (index == 16)
        {
            UIRhyFourBeatObj obj = UIRhyFourBeatPanel.lastObj;
            ShowTrainFinger(obj.transform.position);
            obj.OnPress();
        }
    }

    void OnHitQteBeat(int index)
    {
        // && binds tighter than ||, so this selects beats 5 to 8 and 13 to 16.
        if (index > 4 && index < 9 || index > 12 && index < 17)
        {
            UIRhyQteObj obj = UIRhyQtePanel.instance.GetQteObj();
            if (obj == null)
            {
                Debug.LogError(index);
                return;
            }
            obj.OnClick();
            ShowTrainFinger(obj.transform.position);
        }
    }

    void OnSwipeQteBeat(int index)
    {
        if (index > 4 && index < 9 || index > 12 && index < 17)
        {
            swipeObj = UIRhySwipeQtePanel.instance.GetQteObj();
            if (swipeObj == null)
            {
                // Logs and skips this beat when no swipe object is current.
                Debug.LogError(index);
                return;
            }
            // A plain note gets a press and the finger; a swipe note gets the swipe animation plus
            // its guide start and end.
            if (!swipeObj.isSwipe)
            {
                swipeObj.OnPress();
                ShowTrainFinger(swipeObj.transform.position);
            }
            else
            {
                GuideSwipe();
                // 先开一个连消 然后清理连消
                swipeObj.OnGuideStart();
                swipeObj.OnGuideEnd();
            }
        }
    }
    void GuideSwipe()
    {
        // Play, Sample and Stop pose the swipe animation at its first frame; two KMTime timers of
        // 0.15 and 0.20 seconds then drive InvokeSwipeEnd and Swipe.
        animSwipe.transform.position = swipeObj.transform.position;
        animSwipe.Play();
        animSwipe.Sample();
        animSwipe.Stop();
        KMTime.AddTimeCount(0.15f, InvokeSwipeEnd);
        KMTime.AddTimeCount(0.20f, Swipe);
    }

    void Swipe(float curTime, float sum)
    {
        if (m_trans)
        {
            Transform trans = animSwipe.transform;
            Vector3 dir = swipeObj.GetDir();
            // Moves along the object's direction at 5 units per KMTime.deltaTime in local space.
            trans.Translate(dir * 5f * KMTime.deltaTime, Space.Self);
        }
    }

    void InvokeSwipeEnd(float cur, float sum)
    {
        // Acts only on the callback where the timer has reached its total.
        if (cur == sum &&  m_trans)
        {
            animSwipe.Stop();
            animSwipe.Play();
        }
    }

    UIQteSwipeObj swipeObj;
    UIQteJoinObj joinObj;

    void OnJoinQteBeat(int index)
    {
        if (index > 4 && index < 9 || index > 12 && index < 17)
        {
            UIQteJoinObj temp = UIRhyQteJoinPanel.instance.GetQteObj();
            // Several beats can return the same join object, so repeats are ignored until the
            // panel returns a different one.
            if (joinObj == temp)
            {
                return;
            }
            joinObj = temp;
            if (joinObj == null)
            {
                Debug.LogError("Current Obj is null");
                return;
            }
            if (joinObj.IsJoin)
            {
                isJoinFinished = false;
                sampleMax = joinObj.hitMaxSample;
                // Integer midpoint of the hit window: with hitMinSample 1000 and hitMaxSample
                // 3000, sampleMin is 2000, so the finger starts moving halfway through.
                sampleMin = (joinObj.hitMinSample + sampleMax) / 2;
                joinStartPos = joinObj.startPos;
                joinEndPos = joinObj.endPos;
                KMTime.AddTimeCount(1f, MoveJoin);
                animJoin.transform.position = joinObj.startPos;
                
                // Play, Sample and Stop pose HideFinger at its first frame before HideEf plays.
                animJoin.Play("HideFinger");
                animJoin.Sample();
                animJoin.Stop();
                
                animJoin.Play("HideEf");
                // 先开一个连消 然后清理连消
                joinObj.CheckPressCombo();
            }
            else
            {
                joinObj.CheckPressCombo();
                ShowTrainFinger(joinObj.startPos);
            }
        }
    }

    int sampleMin;
    int sampleMax;
    Vector3 joinStartPos;
    Vector3 joinEndPos;

    bool isJoinFinished;
    void MoveJoin(float curTime, float sumTime)
    {
        if (m_trans == null)
        {
            return;
        }
        if (!isJoinFinished)
        {
            float curSample = Singleton<RhythmManager>.instance.curSample;
            // Example: with sampleMin 2000 and sampleMax 3000, sample 2500 gives 0.5, samples
            // before 2000 clamp to 1 and samples past 3000 clamp to 0.
            float rate = 1f - (curSample - sampleMin) * 1f / (sampleMax - sampleMin);
            rate = Mathf.Clamp01(rate);

            // The timer's last callback forces the end position even if the sample has not reached
            // sampleMax.
            if (curTime == sumTime)
            {
                rate = 0;
            }

            // Lerp runs from end to start, so rate 1 sits on startPos and 0 on endPos; the fill
            // follows the same rate.
            animJoin.transform.position = Vector3.Lerp(joinEndPos, joinStartPos, rate);
            joinObj.SetFillByTrain(rate);

            // Reaching 0 ends the move, and later callbacks do nothing.
            if (rate == 0)
            {
                isJoinFinished = true;
                animJoin.Play("HideFinger");
            }
        }
    }

    public void ShowTrainFinger(Vector3 pos)
    {
        // Stop before Play restarts the tap animation from the beginning even if it was still
        // running.
        animFinger.transform.position = pos;
        animFinger.Stop();
        animFinger.Play();
    }

    static Transform m_trans;

    public void KMDebug()
    {
        Debug.Log(" ---------KMDebug----------", this.gameObject);
    }

    public void KMEditor()
    {
        Debug.Log(" ---------KMEditor----------", this.gameObject);
    }
}
