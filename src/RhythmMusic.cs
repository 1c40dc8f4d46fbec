/*
 * Connects one Koreography track to the rhythm game's judging. Init loads the chart model for a
 * template ID and registers the Koreography. It then builds four tables of beat sections
 * (four-beat hits, hit QTEs, join QTEs and swipe QTEs), keyed by start beat, each taking its
 * sample times from the nested Listener's event list. During playback, RhythmManager's static
 * sample callback reaches OnMusicUpdate, which forwards the sample to eventOnMusicPlay only for
 * the current music, and the Listener raises enter, beat and exit callbacks from it. The Check
 * methods turn a section's sample distance into a ComboType using the three area thresholds.
 */
using System.Collections.Generic;
using UnityEngine;
using SonicBloom.Koreo;
using System;

/// <summary>
/// 音乐串联模块，负责调用音乐监听器
/// </summary>
public class RhythmMusic : MonoBehaviour
{
    /// <summary>
    /// 音乐开始播放时
    /// </summary>
    public delegate void DelOnPlay(RhythmMusic music);
    /// <summary>
    /// Static, so each handler hears plays from every RhythmMusic instance; Play raises it after
    /// asking RhythmManager to play.
    /// </summary>
    public static DelOnPlay eventOnPlay;

    [SerializeField] public Koreography curKo;//当前音乐
    /// <summary>
    /// Owns the track's events; its Init must run before kos is read from it, since that is where
    /// the event list is filled.
    /// </summary>
    [SerializeField] private Listener eventListener;//监听信号
    /// <summary>
    /// Receives the playback sample from OnMusicUpdate; the Listener adds its CheckArea here the
    /// first time it is initialised.
    /// </summary>
    public OnMusic eventOnMusicPlay;//当前音乐开始播放
    /// <summary>
    /// Set by the first Init that has a Koreography, so later Init calls do not subscribe
    /// OnMusicUpdate and OnMusicChange a second time.
    /// </summary>
    private bool isInit;//是否已初始化

    /// <summary>
    /// 判定区域，区域越小越难判定，反之亦然
    /// </summary>
    public int areaPerfect = 3000;//判定为 [Perfect]
    public int areaGreat = 6000;//判定为 [Great]
    public int areaGood = 9000;//判定为 [Good]
    public int bpm = 116;

    /// <summary>
    /// 音乐的模型
    /// </summary>
    public ModelMusic modelMusic { get; private set; }

    /// <summary>
    /// 对外提供的模版ID
    /// </summary>
    public int templateID { get; private set; }

    /// <summary>
    /// 音乐中的所有节拍
    /// </summary>
    private List<KoreographyEvent> kos = new List<KoreographyEvent>();

    /// <summary>
    /// 4拍的节奏--需要点击
    /// </summary>
    private Dictionary<int, Section_HitQte> dictHitQtes = new Dictionary<int, Section_HitQte>();

    /// <summary>
    /// 4拍的节奏--需要点击
    /// </summary>
    private Dictionary<int, Section_4Rhythm> dictHit4Rhy = new Dictionary<int, Section_4Rhythm>();

    /// <summary>
    /// 多个音阶的连续拍 拖拽或者点击
    /// </summary>
    private Dictionary<int, Section_JoinQte> dictJoinQtes = new Dictionary<int, Section_JoinQte>();

    /// <summary>
    /// 多个音阶的连续拍 滚动
    /// </summary>
    private Dictionary<int, Section_SwipeQte> dictSwipeQtes = new Dictionary<int, Section_SwipeQte>();

    /// <summary>
    /// 一个节拍包含的内容数量
    /// </summary>
    private int triggerCount
    {
        // A four-beat section counts once and every other section counts four times; 5 four-beat
        // sections plus 2 hit, 1 join and 0 swipe QTEs give 5 + (2 + 1 + 0) * 4 = 17.
        get { return dictHit4Rhy.Count + (dictHitQtes.Count + dictJoinQtes.Count + dictSwipeQtes.Count)*4; }
    }

    // Use this for initialization
    void Start()
    {
    }

    /// <summary>
    /// 清空时，清除注册事件
    /// </summary>
    void OnDestroy()
    {
        // Mirrors Init, which subscribes only when curKo is set; removing a handler that was never
        // added is a no-op for C# delegates.
        if (curKo != null)
        {
            RhythmManager.eventOnMusicPlay -= OnMusicUpdate;
            RhythmManager.eventOnPlay -= OnMusicChange;
        }
    }

    /// <summary>
    /// 当音乐开始播放时
    /// </summary>
    /// <param name="ko"></param>
    void OnMusicChange(Koreography ko)
    {
        // Rewinds the listener to the first event and drops any events still inside their area.
        eventListener.Reset();
    }

    /// <summary>
    /// 音乐播放的实时回调
    /// </summary>
    /// <param name="sample"></param>
    void OnMusicUpdate(int sample)
    {
        // RhythmManager's event is static, so every loaded RhythmMusic receives each sample; this
        // check keeps the others from driving their listeners.
        if (Singleton<RhythmManager>.instance.curMusic == this)//只让当前音乐回调
        {
            if (eventOnMusicPlay != null)
            {
                eventOnMusicPlay(sample);
            }

        }
    }

    /// <summary>
    /// 初始化音乐
    /// </summary>
    /// <param name="id"></param>
    public void Init(int id)
    {
        // The ID and model are set before the curKo check, so they exist even when initialisation
        // stops early.
        templateID = id;
        modelMusic = new ModelMusic(templateID);
        //初始化监听器
        if (curKo != null)
        {
            // Must run before GetAllEvent below, because it loads the track events and resets the
            // listener.
            eventListener.Init(this);
            //初始化全局
            if (!isInit)
            {
                isInit = true;
                RhythmManager.eventOnMusicPlay += OnMusicUpdate;
                RhythmManager.eventOnPlay += OnMusicChange;
            }
            Koreographer.Instance.LoadKoreography(curKo);
        }
        else
        {
            // Without a Koreography there are no events to index, so the section tables are not
            // built.
            enabled = false;
            Debug.LogError("Cur ko is null!", gameObject);
            return;
        }


        // All Set methods below index this list by beat number, so a beat number is an index into
        // this track's events.
        kos = eventListener.GetAllEvent();
        int[] rys = modelMusic.hitBeats;
        // Each Set method clears its table first, so calling Init again with another ID replaces
        // the sections rather than adding to them.
        SetHit4(rys);

        List<ModelMusic.MultQte> qtes = modelMusic.qteBeats;
        SetHitQte(qtes);
        List<ModelMusic.MultQte> jQtes = modelMusic.joinQtes;
        SetJoinQtes(jQtes);

        List<ModelMusic.MultQte> sQtes = modelMusic.swipeQtes;
        SetSwipeQtes(sQtes);
    }

    /// <summary>
    /// 重新初始化，比如回到音乐第一sample
    /// </summary>
    public void ReInit()
    {
        eventListener.Reset();
    }

    /// <summary>
    /// 设置点击的slice
    /// </summary>
    /// <param name="qteBeats"></param>
    public void SetHitQte(List<ModelMusic.MultQte> qteBeats)
    {
        // For a hit QTE starting at beat s, the four hit samples come from events s+3 to s+6, so
        // kos must hold at least s+7 events.
        dictHitQtes.Clear();
        for (int i = 0; i < qteBeats.Count; i++)
        {
            int start = qteBeats[i].startBeat;
            Section_HitQte sec = new Section_HitQte(start);
            // For example, startBeat 10 takes the StartSample of events 13, 14, 15 and 16.
            sec.SetHitSample(kos[start + 3].StartSample, kos[start + 4].StartSample, kos[start + 5].StartSample,
                kos[start + 6].StartSample);
            // param is handed to the section as its null-beat setting, which UIRhyQteObj later
            // tests with IsNullBeat.
            sec.SetNullBeat(qteBeats[i].param);

            // Dictionary.Add throws on a repeated start beat, so two QTEs in the model may not
            // share one.
            dictHitQtes.Add(start, sec);
        }

    }

    /// <summary>
    /// 设置四拍的节奏
    /// </summary>
    /// <param name="hitBeats"></param>
    public void SetHit4(int[] hitBeats)
    {
        dictHit4Rhy.Clear();
        for (int i = 0; i < hitBeats.Length; i++)
        {
            int start = hitBeats[i];
            Section_4Rhythm sec = new Section_4Rhythm(start);
            // The single hit sample is the third event of the section: start 8 uses kos[10].
            int hitIndex = start + 3 - 1;
            if (hitIndex >= kos.Count)
            {
                Debug.LogError("hit index is out of " + hitIndex + "  musicId " + templateID);
            }
            sec.SetHitSample(kos[hitIndex].StartSample);

            dictHit4Rhy.Add(start, sec);
        }
    }

    /// <summary>
    /// 设置关节滑动
    /// </summary>
    /// <param name="joinBeats"></param>
    public void SetJoinQtes(List<ModelMusic.MultQte> joinBeats)
    {
        dictJoinQtes.Clear();
        for (int i = 0; i < joinBeats.Count; i++)
        {
            int start = joinBeats[i].startBeat;
            Section_JoinQte sec = new Section_JoinQte(start);
            sec.SetParam(joinBeats[i].param);
            sec.SetHitSample(kos[start + 3].StartSample, kos[start + 4].StartSample, kos[start + 5].StartSample,
                             kos[start + 6].StartSample);

            //--设置tip节拍
            sec.SetTipSample(kos[start - 1].StartSample, kos[start].StartSample, kos[start + 1].StartSample,
                             kos[start + 2].StartSample);

            dictJoinQtes.Add(start, sec);
        }
    }

    /// <summary>
    /// 设置关节滚动
    /// </summary>
    /// <param name="swipeBeats"></param>
    public void SetSwipeQtes(List<ModelMusic.MultQte> swipeBeats)
    {
        dictSwipeQtes.Clear();
        for (int i = 0; i < swipeBeats.Count; i++)
        {
            int start = swipeBeats[i].startBeat;
            Section_SwipeQte sec = new Section_SwipeQte(start);
            sec.SetParam(swipeBeats[i].param);
            // Same hit layout as hit QTEs, with no tip samples; param is the 0 or 1 that
            // ModelMusic derives from an '@' marker.
            sec.SetHitSample(kos[start + 3].StartSample, kos[start + 4].StartSample, kos[start + 5].StartSample,
                             kos[start + 6].StartSample);
            dictSwipeQtes.Add(start, sec);
        }
    }

    /// <summary>
    /// Lets playback be started from the component's context menu in the Unity inspector.
    /// </summary>
    [ContextMenu("Play")]
    public void Play()
    {
        // The manager starts playback before listeners of eventOnPlay are told.
        Singleton<RhythmManager>.instance.Play();

        if (eventOnPlay != null)
        {
            eventOnPlay(this);
        }
    }
    /// <summary>
    /// 获得一个音乐的所有事件
    /// </summary>
    /// <returns></returns>
    public List<KoreographyEvent> GetMainEvents()
    {
        // Returns the same list instance that Init stored in kos, not a copy.
        return eventListener.GetAllEvent();
    }

    /// <summary>
    /// 获得音乐事件的主要
    /// </summary>
    /// <returns></returns>
    public string GetMainEventID()
    {
        return eventListener.eventID;
    }

    public int GetTriggerCount()
    {
        return triggerCount;
    }

    /// <summary>
    /// 传入下标，因为有的节拍是没有的--怕下标不在，调用此函数
    /// </summary>
    /// <param name="enterIndex"></param>
    /// <returns></returns>
    public Section_HitQte GetHitQte(int enterIndex)
    {
        // The tables are keyed by start beat, so any other beat index returns null and callers
        // must handle that.
        if (dictHitQtes.ContainsKey(enterIndex))
        {
            return dictHitQtes[enterIndex];
        }
        return null;
    }

    /// <summary>
    /// 传入下标，因为有的节拍是没有的--怕下标不在，调用此函数
    /// </summary>
    /// <param name="enterIndex"></param>
    /// <returns></returns>
    public Section_SwipeQte GetSwipeQte(int enterIndex)
    {
        if (dictSwipeQtes.ContainsKey(enterIndex))
        {
            return dictSwipeQtes[enterIndex];
        }
        return null;
    }

    /// <summary>
    /// 传入下标，因为有的节拍是没有的--怕下标不在，调用此函数
    /// </summary>
    /// <param name="enterIndex"></param>
    /// <returns></returns>
    public Section_JoinQte GetJoinQte(int enterIndex)
    {
        if (dictJoinQtes.ContainsKey(enterIndex))
        {
            return dictJoinQtes[enterIndex];
        }
        return null;
    }

    /// <summary>
    /// 传入第几个节拍，获取这个节拍信息
    /// </summary>
    /// <param name="index"></param>
    public Section_4Rhythm GetRhy4(int index)
    {
        if (dictHit4Rhy.ContainsKey(index))
        {
            return dictHit4Rhy[index];
        }
        return null;
    }

    /// <summary>
    /// 根据样本点击检查点击节拍的连击等级
    /// </summary>
    /// <param name="sec"></param>
    /// <param name="showIndex"></param>
    public ComboType CheckHitQte(Section_HitQte sec, int showIndex)
    {
        // Measured against RhythmManager's current sample at the moment of the call.
        int sample = sec.GetSampleDis(showIndex, Singleton<RhythmManager>.instance.curSample);
        return CheckComboLevel(sample);
    }

    /// <summary>
    /// 根据样本点击检查点击节拍的连击等级
    /// </summary>
    /// <param name="sec"></param>
    public ComboType CheckRhy4(Section_4Rhythm sec)
    {
        int sample = sec.GetHitDistance(Singleton<RhythmManager>.instance.curSample);
        return CheckComboLevel(sample);
    }

    public ComboType CheckSwipeQte(Section_SwipeQte sec, int showIndex, int sample)
    {
        // Here the caller supplies the sample, so the judged time can differ from the manager's
        // current sample.
        int diff = sec.GetSampleDis(showIndex, sample);
        return CheckComboLevel(diff);
    }

    public ComboType CheckJoinQte(Section_JoinQte sec, int showIndex, int sample)
    {
        int diff = sec.GetSampleDis(showIndex, sample);
        return CheckComboLevel(diff);
    }

    /// <summary>
    /// 检查区域
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    ComboType CheckComboLevel(int value)
    {
        // Thresholds are tested from smallest to largest, so the order holds only while the three
        // areas stay ascending. With the defaults 3000, 6000 and 9000, a distance of 4500 gives
        // Great and 9001 gives Miss. Any value at or below areaPerfect, including a negative one,
        // is Perfect.
        ComboType type = ComboType.Miss;
        if (value <= areaPerfect)
        {
            type = ComboType.Perfect;
        }
        else if (value <= areaGreat)
        {
            type = ComboType.Great;
        }
        else if (value <= areaGood)
        {
            type = ComboType.Good;
        }
        else
        {
            type = ComboType.Miss;
        }

        return type;
    }

    public string GetClipName()
    {
        // Name of the audio clip the Koreography was built on.
        return curKo.SourceClip.name;
    }

    /// <summary>
    /// 区域内拍点监听
    /// </summary>
    [System.Serializable]
    public class Listener
    {

        /// <summary>
        /// 监听的事件ID
        /// </summary>
        [EventID]
        public string eventID;
        /// <summary>
        /// Inspector range is 1000 to 15000 samples; sampleAreaMin is how early an event enters its
        /// area, and sampleAreaMax is how long after its start it stays.
        /// </summary>
        [SerializeField, Range(1000, 15000)] private int sampleAreaMin = 10000;//事件前的一小段
        [SerializeField, Range(1000, 15000)] private int sampleAreaMax = 10000;

        /// <summary>
        /// 谱面中节拍事件（每一个事件对于array中的一个数据）
        /// </summary>
        private List<KoreographyEvent> koEvents = new List<KoreographyEvent>();

        /// <summary>
        /// 输出时的区域检查
        /// </summary>
        private List<KoreographyEvent> areaEvents = new List<KoreographyEvent>();

        /// <summary>
        /// 储存到达事件的sample标记
        /// </summary>
        private Dictionary<KoreographyEvent, int> dictSample = new Dictionary<KoreographyEvent, int>();

        /// <summary>
        /// 当前播放的音乐的事件数量
        /// </summary>
        public int EventCount{
            get {  return koEvents.Count; }
        }

        /// <summary>
        /// The next event that has not yet entered its area; null once every event has entered.
        /// </summary>
        KoreographyEvent mCurEvent;
        /// <summary>
        /// 监听器中的当前节拍
        /// </summary>
        KoreographyEvent curEvent {
            get {
                return mCurEvent;
            }
            set {
                mCurEvent = value;
                if (value != null)
                {
                    // Cached start sample; it is left unchanged when the event becomes null, which
                    // CheckArea guards against by testing curEvent first.
                    curEventSample = value.StartSample;
                }
            }
        }
        int curEventSample;//事件时间

        bool isInit;
        /// <summary>
        /// 初始化，关联事件
        /// </summary>
        /// <param name="lis"></param>
        public void Init(RhythmMusic lis)
        {
            Koreography ko = lis.curKo;
            if (ko != null)
            {
                KoreographyTrack areaTrak = ko.GetTrackByID(eventID);
                // Loads every event of the track whose ID matches eventID.
                koEvents = areaTrak.GetAllEvents();
            }
            // Keeps the list non-null so EventCount and Reset work on a track with no events.
            if (koEvents == null) { koEvents = new List<KoreographyEvent>(); }

            //绑定监听
            if (!isInit)
            {
                // Subscribing only once keeps CheckArea from running twice per sample when Init is
                // repeated.
                isInit = true;
                lis.eventOnMusicPlay += CheckArea;
            }
            // Each Init restarts tracking from the first event.
            Reset();
        }

        /// <summary>
        /// 设置到初始状态
        /// </summary>
        public void Reset()
        {
            areaEvents.Clear();
            dictSample.Clear();
            // An empty track leaves curEvent null, so CheckArea never enters an area.
            if (koEvents.Count > 0) curEvent = koEvents[0];
            else curEvent = null;
        }

        /// <summary>
        /// 根据音乐的sample和区域距离检查当前的节拍
        /// 区域内的节拍--回调区域内
        /// 区域内的节拍是一条线路
        /// </summary>
        /// <param name="sampleTime"></param>
        void CheckArea(int sampleTime)
        {
            //接近区域，回调区域内
            if (curEvent != null && sampleTime > curEventSample - sampleAreaMin)
            {
                // An event enters once the sample passes its start minus sampleAreaMin; with start
                // 50000 and the default 10000, that is any sample above 40000. At most one event
                // enters per call, so events closer together than one update enter over several
                // calls.
                if (RhythmManager.eventOnEnterArea != null)
                {
                    RhythmManager.eventOnEnterArea(eventID, curEvent, sampleAreaMin, sampleAreaMax);
                }

                areaEvents.Add(curEvent);
                // Records the sample at which the beat callback is due. Reset must clear this
                // before an event can enter again, since Add throws on a key already present.
                dictSample.Add(curEvent, curEvent.StartSample);//到达的事件，标记时间

                //获取下一个事件，设置预备index
                int listCount = koEvents.IndexOf(curEvent);
                // One past the entered event's position is the next event, or null after the last
                // one.
                listCount++;
                if (listCount < koEvents.Count)
                {
                    curEvent = koEvents[listCount];
                }
                else
                {
                    curEvent = null;
                }

            }

            //检查区域内的每个事件 删除已经不到区域内的事件
            if (areaEvents.Count > 0)
            {
                // Only the oldest event in the area is examined per call, so beat and exit
                // callbacks follow entry order, one event at a time.
                KoreographyEvent evt = areaEvents[0];
                if (dictSample.ContainsKey(evt))//只有没回调的事件进行回调（或者是没删除的）
                {
                    // The beat fires once the sample reaches the event's start; removing the event
                    // from dictSample keeps it from firing again on later calls.
                    if (sampleTime >= dictSample[evt])
                    {
                        if (RhythmManager.eventOnBeat != null)
                        {
                            RhythmManager.eventOnBeat(eventID, evt, sampleAreaMin, sampleAreaMax);
                        }
                        dictSample.Remove(evt);
                    }
                }

                //到达区域最大时间  删除节拍事件
                if (sampleTime > evt.StartSample + sampleAreaMax)
                {
                    // Exit happens after start plus sampleAreaMax, which is 60000 in the example
                    // above; one call can raise both the beat and the exit if a single update
                    // spans both.
                    if (RhythmManager.eventOnExitArea != null)
                    {
                        RhythmManager.eventOnExitArea(eventID, evt, sampleAreaMin, sampleAreaMax);
                    }

                    // Removing the head lets the next call examine the following event.
                    areaEvents.Remove(evt);
                }

            }



        }

        /// <summary>
        /// 返回原始数据
        /// </summary>
        /// <returns></returns>
        public List<KoreographyEvent> GetAllEvent()
        {
            // Returns the live list, so a caller's changes show up in the listener.
            return koEvents;
        }
    }

    /// <summary>
    /// 音乐的播放
    /// </summary>
    /// <param name="sample"></param>
    public delegate void OnMusic(int sample);
}
