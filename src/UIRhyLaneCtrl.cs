using UnityEngine;
using SonicBloom.Koreo;
using System.Collections.Generic;
/// <summary>
/// Drives all note lanes from the playing Koreography and converts hit-window and lead-in times
/// into samples.
/// </summary>
public class UIRhyLaneCtrl : Singleton<UIRhyLaneCtrl>
{


    [Tooltip("The amount of time in seconds to provide before playback of the audio begins.  Changes to this value are not immediately handled during the lead-in phase while playing in the Editor.")]
    public float leadInTime = 0.0f;
    private float leadInTimeLeft = 0.0f;

    private float timeLeftToPlay = 0.0f;

    [Tooltip("The number of milliseconds (both early and late) within which input will be detected as a Hit."), Range(8.0f, 150.0f)]
    public float hitWindowRangeInMS = 80.0f;
    [Tooltip("The number of units traversed per second by Note Objects.")]

    public float noteSpeed = 1.0f;
    public Sprite sprNote1;
    public Sprite sprNote2;

    public UIRhyCenter center;

    internal List<UIRhyLane> noteLanes = new List<UIRhyLane>();

    public AudioSource audioCom
    {
        get
        {
            return Singleton<RhythmManager>.instance.audioCom;
        }
    }

    Koreography mKo;
    private Koreography playingKoreo
    {
        get
        {
            return mKo;
        }
        // Changing the Koreography resets the lanes and restarts lead-in, but only after one was
        // already set, then loads each lane's track by its eventId.
        set
        {
            if (mKo != null)
            {
                // When the playing koreography is changed, reset the lanes...
                for (int i = 0; i < noteLanes.Count; i++)
                {
                    noteLanes[i].Reset();
                }

                // ...and prepare for a new round of lead-in.
                InitializeLeadIn();
            }

            mKo = value;

            if (mKo)
            {
                for (int j = 0; j < noteLanes.Count; j++)
                {
                    KoreographyTrack track;
                    track = playingKoreo.GetTrackByID(noteLanes[j].eventId);
                    // A lane with no matching track keeps its previous events.
                    if (track != null)
                    {
                        List<KoreographyEvent> list = track.GetAllEvents();
                        noteLanes[j].AddEventsToLane(list);
                    }

                }
            }
        }
    }

    int hitWindowRangeInSamples = 0;
    /// <summary>
    /// The range of samples within which input will be detected as a Hit.
    /// </summary>
    public int HitWindowSampleWidth
    {
        get { return hitWindowRangeInSamples; }
    }

    /// <summary>
    /// The distance in Unity units that notes will travel within one "window" time.
    /// Essentially, this is the height of the strips in which player Clicks will
    /// be looking for / detect notes.
    /// </summary>
    public float WindowSizeInUnits
    {
        // Example: speed 10 with an 80 ms window gives 0.8 units.
        get { return noteSpeed * (hitWindowRangeInMS * 0.001f); }
    }

    public int mSampleRate;

    /// <summary>
    /// Reads the sample rate from the playing Koreography each time, so it throws while none is
    /// set.
    /// </summary>
    public int SampleRate
    {
        get
        {
            mSampleRate = playingKoreo.SampleRate;
            return mSampleRate;
        }
    }

    /// <summary>
    /// Returns the current sample time, compensating for pitch change and time-shifting
    /// for the precursory lead-in time, if present.
    /// 
    /// Always use this property for time sensitive evaluation of the song's flow.
    /// </summary>
    public int DelayedSampleTime
    {
        get
        {
            // Shifts time back by the remaining lead-in scaled by pitch. Example: 0.5 s left at
            // 44100 Hz and pitch 1 subtracts 22050 samples.
            return playingKoreo.GetLatestSampleTime() - (int)(audioCom.pitch * leadInTimeLeft * SampleRate);
        }
    }

    /// <summary>
    /// Lead-in is set before the Koreography is assigned, because the setter restarts it anyway if
    /// one was already playing.
    /// </summary>
    void Start()
    {
        // Start watching for the lead-in to complete.
        InitializeLeadIn();
        playingKoreo = Singleton<RhythmManager>.instance.curKo;
        RhythmManager.eventOnPlay += RefreshKo;
        RhythmManager.eventOnMusicPlay += PlayUpdateEvent;
    }

    void OnDestroy()
    {
        RhythmManager.eventOnPlay -= RefreshKo;
        RhythmManager.eventOnMusicPlay -= PlayUpdateEvent;
    }

    void RefreshKo(Koreography ko)
    {
        playingKoreo = ko;
    }

    private void InitializeLeadIn()
    {
        // If this lead-in time is zero, we don't have to do any of this.
        if (leadInTime > 0.0f)
        {
            leadInTimeLeft = leadInTime;
            timeLeftToPlay = leadInTime - Koreographer.Instance.EventDelayInSeconds;
        }
    }

    /// <summary>
    /// Runs once per music update: refresh the hit window, count down lead-in on unscaled time so
    /// pausing does not stall it, then update the lanes.
    /// </summary>
    void PlayUpdateEvent(int curSample)
    {
        UpdateInternalValues();

        if (leadInTimeLeft > 0.0f)
        {
            leadInTimeLeft = Mathf.Max(leadInTimeLeft - Time.unscaledDeltaTime, 0.0f);
        }

        if (timeLeftToPlay > 0.0f)
        {
            timeLeftToPlay -= Time.unscaledDeltaTime;
            if (timeLeftToPlay <= 0.0f)
            {
                timeLeftToPlay = 0.0f;
            }
        }

        for (int i = 0; i < noteLanes.Count; i++)
        {
            noteLanes[i].UpdateEvent();
        }
    }

    void UpdateInternalValues()
    {
        // Update based on the current sample rate of the Koreography.
        hitWindowRangeInSamples = (int)(0.001f * hitWindowRangeInMS * SampleRate);
    }


    public void CenterEffect()
    {
        if (center)
        {
            center.Effect();
        }

    }
    public void AddNodeLane(UIRhyLane lane)
    {
        noteLanes.Add(lane);
        lane.Initialize(this);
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
