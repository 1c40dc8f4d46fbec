/*
 * Drives a rhythm battle from choosing a track to sending out events for each beat. One of the
 * Init*Music methods picks a track id, loads or reuses its RhythmMusic, clears the open sections
 * and hands the track to RhythmManager. When BattleFlow enters a dancer flow, playback is
 * scheduled and this class subscribes to RhythmManager's enter, beat and exit callbacks. Each
 * callback turns the Koreography event into a 1-based beat index, keeps lists of the sections open
 * at that index, and rebroadcasts through the static events below. Entering any other flow
 * unsubscribes and disposes the manager.
 */
using ZenveRix;
using System.Collections.Generic;
using UnityEngine;
using SonicBloom.Koreo;
using System.Linq;
public class RhythmFlowCtrl : Singleton<RhythmFlowCtrl>
{

    /// <summary>
    /// Id of the track being loaded; the Init*Music methods and their helpers set it before
    /// GetMusic reads it.
    /// </summary>
    [SerializeField] [DisableEdit]
    int musicId;

    [SerializeField] [DisableEdit]
    RhythmMusic curMusic;

    /// <summary>
    /// True while subscribed to RhythmManager's callbacks; it blocks a second subscription and
    /// stops a delayed InvokePlay once the flow has been left.
    /// </summary>
    bool mIsResEvent;


    /// <summary>
    /// Cache of every track instantiated so far, searched by templateID in GetMusic so each prefab
    /// is loaded only once.
    /// </summary>
    List<RhythmMusic> bossMusic = new List<RhythmMusic>();
    /// <summary>
    /// Main events of the current track; an event's position here plus one is the beat index passed
    /// to every listener.
    /// </summary>
    List<KoreographyEvent> comboEvents = new List<KoreographyEvent>();


    /// <summary>
    /// Sections currently open: added when their start beat is entered, removed when they report
    /// their end beat or when a new track is initialised.
    /// </summary>
    public List<Section_HitQte> listHitQte = new List<Section_HitQte>();
    public List<Section_SwipeQte> listSwipeQte = new List<Section_SwipeQte>();
    public List<Section_JoinQte> listJoinQte = new List<Section_JoinQte>();
    public List<Section_4Rhythm> listRhy4 = new List<Section_4Rhythm>();

    public delegate void DelOnTip(int index);
    public delegate void DelOnHitQte(Section_HitQte qte, int curBeatIndex);
    public delegate void DelOnRhy4(Section_4Rhythm rhy, int curBeatIndex);
    public delegate void DelOnSwipeQte(Section_SwipeQte qte, int curBeatIndex);
    public delegate void DelOnJoinQte(Section_JoinQte qte, int curBeatIndex);
    public delegate void DelOnBeat(int index);

    /// <summary>
    /// These events are static, so listeners subscribe without holding this instance and must
    /// unsubscribe themselves.
    /// </summary>
    public static DelOnTip eventOnAllTipEvent;
    public static DelOnTip eventOnAllTriggerEvent;
    public static DelOnTip eventExitBeat;
    public static DelOnHitQte eventOnQteTip;
    public static DelOnHitQte eventOnEnterQte;
    public static DelOnHitQte eventOnExitQte;

    public static DelOnRhy4 eventOnEnterRhy;
    public static DelOnRhy4 eventOnExitRhy;
    public static DelOnRhy4 eventOnTip;


    public static DelOnSwipeQte eventOnSwipeTip;
    public static DelOnSwipeQte eventOnSwipeEnter;
    public static DelOnSwipeQte eventOnSwipeExit;

    public static DelOnJoinQte eventOnJoinTip;
    public static DelOnJoinQte eventOnJoinEnter;
    public static DelOnJoinQte eventOnJoinExit;


    public static DelOnBeat eventOnBeat;

    public ModelMusic modelMusic
    {
        get
        {
            // Reads through curMusic, so it only works after one of the Init*Music methods has
            // run.
            return curMusic.modelMusic;
        }
    }

    /// <summary>
    /// Beat index of the enter window now open, or 0 between windows because OnExitBeat resets it.
    /// </summary>
    public int curBeatIndex { get; private set; }

    /// <summary>
    /// Last index handled by OnBeat, used to drop a second call for the same beat.
    /// </summary>
    public int lastBeatIndex { get; private set; }

    void Start()
    {
        BattleFlow.eventOnFlowEnter += OnFlowEnter;
    }

    private new void OnDestroy()
    {
        BattleFlow.eventOnFlowEnter -= OnFlowEnter;
    }


    public bool isTestId;

    public int testId = 100004;

    /// <summary>
    /// One of these three must run before a dancer flow starts, because InvokePlay and the beat
    /// handlers read curMusic and comboEvents.
    /// </summary>
    public void InitPvpMusic()
    {
        curMusic = GetPvpFlowMusic();

        InitMusic();
    }

    public void InitGuideMusic(int index)
    {
        curMusic = GetGuideMusic(index);
        InitMusic();
    }

    public void InitHandBookMusic(int id)
    {
        musicId = id;
        curMusic = GetMusic();
        InitMusic();
    }


    /// <summary>
    /// Clears sections left from the previous track so none keeps firing against the new beat
    /// numbering, then snapshots the main events and prepares RhythmManager.
    /// </summary>
    void InitMusic()
    {
        listHitQte.Clear();
        listSwipeQte.Clear();
        listJoinQte.Clear();
        listRhy4.Clear();

        comboEvents = curMusic.GetMainEvents();

        RhythmManager.instance.Init(curMusic);
    }


    void OnFlowEnter(BattleFlowType tp)
    {

        // Only the three dancer flow types play music; any other flow is treated as leaving the
        // rhythm game.
        switch (tp)
        {
            case BattleFlowType.DancerBattle:
            case BattleFlowType.DancerTrain:
            case BattleFlowType.DancerHandBook:
                curBeatIndex = 0;
                lastBeatIndex = 0;

                float delay = GlobalParms.GetFloat("music_delay_play");

                // Invoke finds the method by its name, so renaming InvokePlay would silently stop
                // playback; the delay comes from the global parameter table.
                Invoke("InvokePlay", delay);

                // Without this guard, re-entering a dancer flow would add each handler again and
                // every beat would be dispatched twice.
                if(!mIsResEvent)
                {
                    mIsResEvent = true;
                    RhythmManager.eventOnEnterArea += OnEnterBeat;
                    RhythmManager.eventOnExitArea += OnExitBeat;
                    RhythmManager.eventOnBeat += OnBeat;
                }

                // 默认的音效调成0
                SoundManager.SetVolumeToCurList(0);

                break;

            default:
                // Teardown runs only while subscribed, so repeated non-dancer flows do not dispose
                // the manager again.
                if(mIsResEvent)
                {
                    mIsResEvent = false;
                    RhythmManager.eventOnEnterArea -= OnEnterBeat;
                    RhythmManager.eventOnExitArea -= OnExitBeat;
                    RhythmManager.eventOnBeat -= OnBeat;
                    RhythmManager.instance.Dispose();
                }

                // 默认的音效调回1
                SoundManager.SetVolumeToCurList(1);

                break;
        }

    }

    void InvokePlay()
    {
        // If the flow was left before the delay ran out, mIsResEvent is already false and the
        // track is not started.
        if(mIsResEvent)
        {
            curMusic.Play();
        }
     
    }

    /// <summary>
    /// Index 0 has its own id; other indices count up from a base, e.g. index 2 gives 141001 + 2 =
    /// 141003.
    /// </summary>
    RhythmMusic GetGuideMusic(int i)
    {
        if (i == 0)
        {
            musicId = 140006;
        }
        else
        {
            musicId = 141001 + i;
        }

        return GetMusic();
    }


    RhythmMusic GetPvpFlowMusic()
    {
        // Tracks flagged as new are played first, one per call: the first is used and removed, so
        // the next call takes the following one. When none are left, an id is drawn from
        // StaticVersusRank, which is passed the previous id.
        List<int> newIds = LocalString<PVPData, ED_PvpData>.instance.GetNewMusicIds();

        if (newIds.Count > 0)
        {
            musicId = newIds[0];
            LocalString<PVPData, ED_PvpData>.instance.RemoveNewMusicId(musicId);
        }
        else
        {
            musicId = StaticVersusRank.Instance().GetRandomMusicId(musicId);
            Debug.Log("musicId is " + musicId);
        }

        // isTestId overrides the id chosen above, but the new-id list is still consumed when
        // testing.
        if(isTestId)
        {
            musicId = testId;
        }

        RhythmMusic music = GetMusic();
        return music;
    }


    RhythmMusic GetMusic()
    {
        // A cached instance is reset with ReInit instead of loading the prefab again.
        for (int i = 0; i < bossMusic.Count; i++)
        {
            if (bossMusic[i].templateID == musicId)
            {
                bossMusic[i].ReInit();
                return bossMusic[i];
            }
        }

        // Otherwise loads the prefab from Resources at the path StaticMusic gives for the id, adds
        // its RhythmMusic under this object through KMTools.AddChild, initialises it with the id
        // and caches it.
        string path = StaticMusic.GetFilePath(musicId);

        GameObject obj = Resources.Load(path) as GameObject;

        if (obj == null)
        {
            Debug.LogError("此id的音乐为空 " + musicId);
        }

        RhythmMusic tp = obj.GetComponent<RhythmMusic>();

        RhythmMusic child = KMTools.AddChild(this.gameObject, tp);

        child.Init(musicId);

        bossMusic.Add(child);

        return child;
    }


    void OnEnterBeat(string id, KoreographyEvent ev, int min, int max)
    {


        // IndexOf returns -1 for an event not in the list, which gives index 0; the third event in
        // the list gives 3.
        int index = comboEvents.IndexOf(ev) + 1;

        curBeatIndex = index;

        // Each getter returns the section that starts at this index, or null; the Contains checks
        // stop a section being added twice if the enter callback repeats.
        Section_4Rhythm section1 = curMusic.GetRhy4(index);
        Section_HitQte section2 = curMusic.GetHitQte(index);
        Section_SwipeQte section3 = curMusic.GetSwipeQte(index);
        Section_JoinQte section4 = curMusic.GetJoinQte(index);

        if (section1 != null && !listRhy4.Contains(section1))
        {
            listRhy4.Add(section1);
        }

        if (section2 != null && !listHitQte.Contains(section2))
        {
            listHitQte.Add(section2);
        }
        if (section3 != null && !listSwipeQte.Contains(section3))
        {
            listSwipeQte.Add(section3);
        }
        if (section4 != null && !listJoinQte.Contains(section4))
        {
            listJoinQte.Add(section4);
        }

        // Enter events go to every open section, not only the ones just added, so a listener sees
        // each beat of a multi-beat section. The order is four-beat, hit, swipe, then join.
        for (int i = 0; i < listRhy4.Count; i++)
        {
            if (eventOnEnterRhy != null)
                eventOnEnterRhy(listRhy4[i], index);
        }

        for (int i = 0; i < listHitQte.Count; i++)
        {
            if (eventOnEnterQte != null)
                eventOnEnterQte(listHitQte[i], index);
        }

        for (int i = 0; i < listSwipeQte.Count; i++)
        {
            if (eventOnSwipeEnter != null)
                eventOnSwipeEnter(listSwipeQte[i], index);
        }

        for (int i = 0; i < listJoinQte.Count; i++)
        {
            if (eventOnJoinEnter != null)
            {
                eventOnJoinEnter(listJoinQte[i], index);
            }
        }
    }

    
    void OnExitBeat(string id, KoreographyEvent ev, int min, int max)
    {
        int index = comboEvents.IndexOf(ev) + 1;

        if (index == 1 && listRhy4.Count >1)
        {
            Debug.Log("--------------退出了些流程");
        }

        // i advances only when nothing is removed, because Remove shifts the next element into
        // slot i.
        for (int i = 0;i < listRhy4.Count;)
        {
            Section_4Rhythm secRhy = listRhy4[i];

            // Four-beat sections report exit once, at their end beat; the other kinds report on
            // each hit beat and are dropped at their end beat.
            if(secRhy.IsEndHit(index))
            {

                if (eventOnExitRhy != null)
                {
                    eventOnExitRhy(secRhy, index);
                }

                listRhy4.Remove(secRhy);
            }
            else
            {
                i++;
            }
        }

        for (int i = 0; i < listHitQte.Count;)
        {
            Section_HitQte sec = listHitQte[i];

            // The exit event does not depend on removal, so a section whose end beat is also a hit
            // beat reports before it is dropped.
            if (sec.IsHitBeat(index))
            {
                if (eventOnExitQte != null)
                    eventOnExitQte(sec, index);
            }


            if(sec.IsEndHit(index))
            {
                listHitQte.Remove(sec);
            }
            else
            {
                i++;
            }

        }


        for (int i = 0;i<listSwipeQte.Count;)
        {
            Section_SwipeQte sec = listSwipeQte[i];

            if(sec.IsHitBeat(index))
            {
                if(eventOnSwipeExit != null)
                {
                    eventOnSwipeExit(sec, index);
                }
            }

            if(sec.IsEndHit(index))
            {
                listSwipeQte.Remove(sec);
            }
            else
            {
                i++;
            }
        }


        for (int i = 0; i < listJoinQte.Count;)
        {
            Section_JoinQte sec = listJoinQte[i];

            if (sec.IsHitBeat(index))
            {
                if (eventOnJoinExit != null)
                {
                    eventOnJoinExit(sec, index);
                }
            }

            if (sec.IsEndHit(index))
            {
                listJoinQte.Remove(sec);
            }
            else
            {
                i++;
            }
        }



        // Sent after every list is updated; curBeatIndex then returns to 0 to show no enter window
        // is open.
        if (eventExitBeat != null)
        {
            eventExitBeat(index);
        }

        curBeatIndex = 0;
    }
    
    
    void OnBeat(string id, KoreographyEvent ev, int min, int max)
    {


        int index = comboEvents.IndexOf(ev) + 1;

        // A beat delivered twice in a row is logged and ignored, so listeners get each index once;
        // OnFlowEnter sets lastBeatIndex back to 0 for a new flow.
        if (lastBeatIndex == index)
        {
            Debug.Log("这个拍子调用了两次   " + lastBeatIndex);
            return;
        }

        lastBeatIndex = index; 

        for (int i = 0; i < listHitQte.Count; i++)
        {
            Section_HitQte section = listHitQte[i];

            // Sections whose start beat is still ahead are skipped, even though OnEnterBeat has
            // already added them.
            if (index < section.startBeat)
                continue;

            // A beat that is not a hit beat sends a tip; a hit beat sends the shared trigger with
            // the 0-based position, e.g. index 5 gives 4.
            if (!section.IsHitBeat(index))
            {
                if (eventOnQteTip != null)
                    eventOnQteTip(section, index);
            }
            else
            {
                EventTrigger(index - 1);
            }
        }


        for (int i = 0; i < listRhy4.Count; i++)
        {

            Section_4Rhythm section = listRhy4[i];

            if (index < section.startBeat)
                continue;

            // For four-beat sections a right hit sends the trigger, and the tip event goes out on
            // every beat from the start beat either way.
            if(!section.IsRightHit(index))
            {
                
            }
            else
            {
                EventTrigger(index - 1);
            }

            if (eventOnTip != null)
            {
                eventOnTip(section, index);
            }

        }


        for (int i = 0; i < listSwipeQte.Count; i++)
        {
            Section_SwipeQte section = listSwipeQte[i];

            if (index < section.startBeat)
                continue;

            if (!section.IsHitBeat(index))
            {
                if (eventOnSwipeTip != null)
                    eventOnSwipeTip(section, index);
            }
            else
            {
                EventTrigger(index - 1);
            }
        }

        for (int i = 0; i < listJoinQte.Count; i++)
        {
            Section_JoinQte section = listJoinQte[i];

            if (index < section.startBeat)
                continue;

            if (!section.IsHitBeat(index))
            {
                if (eventOnJoinTip != null)
                {
                    eventOnJoinTip(section, index);
                }
            }
            else
            {
                EventTrigger(index - 1);
            }
        }

        // The events for the whole beat follow all the per-section ones.
        if (eventOnAllTipEvent != null)
        {
            eventOnAllTipEvent(index);
        }

        if (eventOnBeat != null)
        {
            eventOnBeat(index);
        }
    }

    /// <summary>
    /// Listeners receive the 0-based event position, one less than the index used by the other
    /// events.
    /// </summary>
    void EventTrigger(int index)
    {
        if (eventOnAllTriggerEvent != null)
        {
            eventOnAllTriggerEvent(index);
        }
    }

    /// <summary>
    /// Totals come from the current track: the triggers it defines, and the main events held in
    /// comboEvents.
    /// </summary>
    public int GetSumTriggerCount()
    {
        return curMusic.GetTriggerCount();
    }

    public int GetSumEventCount()
    {
        return comboEvents.Count;
    }

    /// <summary>
    /// The Check methods pass straight to the current track, which judges the input and returns the
    /// ComboType.
    /// </summary>
    public ComboType CheckHitQte(Section_HitQte sec, int showIndex)
    {
        return curMusic.CheckHitQte(sec, showIndex);
    }

    public ComboType CheckRhy4(Section_4Rhythm sec)
    {
        return curMusic.CheckRhy4(sec);
    }

    public ComboType CheckSwipeQte(Section_SwipeQte sec, int showIndex, int sample)
    {
        return curMusic.CheckSwipeQte(sec, showIndex, sample);
    }

    public ComboType CheckJoinQte(Section_JoinQte sec, int showIndex, int sample)
    {
        return curMusic.CheckJoinQte(sec, showIndex, sample);
    }

    public int GetSumTriggerEvent()
    {
        return curMusic.GetTriggerCount();
    }

}
