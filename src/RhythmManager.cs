/*
 * Plays the current track and keeps timing in step for the rhythm game. Init takes a RhythmMusic
 * and stores its Koreography, tempo and clip; on Android it also prepares a native low-latency
 * track, which a coroutine loads with retries. Play starts that native track on Android, then
 * loads the Koreography into SimpleMusicPlayer and notifies listeners. While the AudioSource
 * plays, Update compares its time with the native track's time to lower Koreographer's event
 * delay, and publishes the current sample each frame. The static volume is read from PlayerPrefs
 * on first use and saved when needSaveVolume is set.
 */
using Assets.Plugins.Android.NorraVel;
using ZenveRix;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SonicBloom.Koreo;
using System.Linq;
using SonicBloom.Koreo.Players;

[RequireComponent(typeof(AudioSource))]
public class RhythmManager : Singleton<RhythmManager>
{
    public NoLatencyAudioTrack androidMusic;
    /// <summary>
    /// Static and false until a load callback succeeds; PlayCur refuses to play while it is false.
    /// </summary>
    public static bool isLoadAndroid = false;


    // -------------------事件列表
    public delegate void DelOnLoadMusic();
    public DelOnLoadMusic eventOnLoadMusicFailed;
    
    public delegate void OnKoEventEnterArea(string eventID, KoreographyEvent kev, int minArea, int maxArea);
    public static OnKoEventEnterArea eventOnEnterArea;
    public static OnKoEventEnterArea eventOnExitArea;
    public static OnKoEventEnterArea eventOnBeat;

    public delegate void OnMusic(int sample);
    /// <summary>
    /// 音乐播放时通知，参数是当前的采样位置
    /// </summary>
    public static OnMusic eventOnMusicPlay;

    public delegate void OnMusicState(Koreography ko);

    /// <summary>
    /// 当开始播放音乐后通知
    /// </summary>
    public static OnMusicState eventOnPlay;



    /// <summary>
    /// 当前的选择的音乐
    /// </summary>
    public RhythmMusic curMusic { get; private set; }

    Koreography mCurKo;

    public Koreography curKo
    {
        get
        {
            return mCurKo;
        }
        private set
        {
            mCurKo = value;
        }
    }


    /// <summary>
    /// -1 means the value has not been read yet, so the first get loads the saved value, with 1 as
    /// the default.
    /// </summary>
    static float mVol = -1;

    public delegate void DelOnVolume(float vol);

    /// <summary>
    /// 设置当前的音乐播放器的音量
    /// </summary>
    public static DelOnVolume eventOnVolume;

    /// <summary>
    /// 这个是音乐播放器的音量调整
    /// </summary>
    public static float volume
    {
        get
        {
            if(mVol == -1)
            {
                mVol = PlayerPrefs.GetFloat("RhythmVolume", 1);
            }

            return mVol;
        }
        set 
        {
            if (mVol != value)
            {
                mVol = value;
      
                // On Android, Init keeps the AudioSource at volume 0, so a new volume is pushed to
                // it only on other platforms; eventOnVolume fires in both cases.
                if (!isAndroid && Singleton<RhythmManager>.m_instance && Singleton<RhythmManager>.m_instance.audioCom)
                {
                    Singleton<RhythmManager>.m_instance.audioCom.volume = mVol;
                }

                if (eventOnVolume != null)
                    eventOnVolume(value);
            }
        }
    }

    [SerializeField] [DisableEdit]
    AudioSource mAudio;

    public AudioSource audioCom
    {
        get
        {
            if(mAudio == null)
            {
                mAudio = GetComponent<AudioSource>();
            }

            return mAudio;
        }
    }

    

    [SerializeField] [DisableEdit]
    SimpleMusicPlayer mMp;

    public SimpleMusicPlayer mp
    {
        get
        {
            if (mMp == null)
            {
                mMp = GetComponent<SimpleMusicPlayer>();
            }

            return mMp;
        }
    }

    public int SampleRate
    {
        get
        {
            return curKo.SampleRate;
        }
    }

    protected override void Init()
    {
        base.Init();

    }

    /// <summary>
    /// 当前的自动播放计算出的延迟
    /// </summary>
    public static float CurDelay
    {
        get
        {
            // Stored in Koreographer itself, so this delay affects when every Koreography event
            // fires.
            return Koreographer.Instance.EventDelayInSeconds;
        }
        set
        {
            Koreographer.Instance.EventDelayInSeconds = value;
        }
    }

    /// <summary>
    /// Smallest positive gap measured so far between the AudioSource and the native track; Init
    /// resets it to 0.2.
    /// </summary>
    public static float DelayMin;

    const int DefaultBPM = 116;


    [SerializeField][DisableEdit]
    float mSpeedParm = 0;


    [SerializeField] [DisableEdit]
    int mCurBPM = DefaultBPM;

    void PlayCur()
    {
        if (curKo != null)
        {

            // Without a loaded native track, playback is abandoned: a toast is shown, the battle
            // flow is exited and no listener is told the music started.
            if (isAndroid)
            {
                if (isLoadAndroid)
                {
                    androidMusic.Play();
                    Debug.LogWarning("音乐正常播放");
                }
                else
                {
                    ToastManager.Show("音乐加载异常，请再试一次");
                    Debug.LogWarning("音乐加载异常，请再试一次");
                    BattleFlow.ExitCurrentFlow();
                    return;
                }

            }


            // The Koreography is loaded starting at sample 0, which is why listeners are told
            // position 0.
            mp.LoadSong(curKo, 0, true);

            if (eventOnMusicPlay != null) eventOnMusicPlay(0);

            if (eventOnPlay != null) eventOnPlay(curKo);
        }
    }


    public static bool isAndroid = true;

    /// <summary>
    /// Delay currently aimed for; it only moves down towards DelayMin, and Init resets it for each
    /// track.
    /// </summary>
    float ToDelay = 0.3f;

    public void Init(RhythmMusic music)
    {
        curMusic = music;
        curKo = music.curKo;
        curBPM = curMusic.bpm;
        audioCom.clip = curKo.SourceClip;

        

        if (isAndroid)
        {
            // The AudioSource is silenced here, but its clock is still compared with the native
            // track in Update.
            audioCom.volume = 0;

            if (androidMusic == null)
            {
                androidMusic = new NoLatencyAudioTrack();
            }

            // The clip is loaded again only if it differs from the one the native track already
            // holds; otherwise it counts as loaded at once.
            if(androidMusic.curClip != audioCom.clip)
            {
                // 运行测试加载
                StartCoroutine(LoadAndroidMusic(3)); 
            }
            else
            {
                isLoadAndroid = true;
            }


            ToDelay = 0.2f;
            DelayMin = 0.2f;

        }

    }

    IEnumerator LoadAndroidMusic(int count)
    {
        isLoadAndroid = false;
        bool isFinish = false;
        bool isSuccess = false;

        // The load reports through a callback, so the coroutine checks the two flags each frame
        // until the callback arrives.
        androidMusic.Load(audioCom.clip, success =>
        {
            if(success)
            {
                Debug.Log("androidMusic load success");
                isLoadAndroid = true;
            }
            else
            {
                Debug.LogError("androidMusic load failed");
            }


            isSuccess = success;
            isFinish = true;
        });

        

        while(!isFinish)
        {
            yield return null;
        }

        if(isSuccess)
        {

        }
        else
        {
            // count is the number of attempts left: starting at 3 allows up to three loads before
            // eventOnLoadMusicFailed is raised. The nested coroutine runs to its end before this
            // one finishes.
            count--;

            if (count > 0)
            {
                yield return LoadAndroidMusic(count);
            }
            else
            {
                Debug.LogWarning("加载音乐计算延迟失败");

                if (eventOnLoadMusicFailed != null)
                {
                    eventOnLoadMusicFailed();
                }
            }
        }
 
    }

    [DisableEdit]
    public int curSample;

    /// <summary>
    /// Subtracted from every delay passed to SetDelay.
    /// </summary>
    const float HardWareDelay = 0.009f;


    bool isCalcing = false;

    bool dontSetDelay = false;


    void SetDelay(float d)
    {
        // For the device models matched in Start, the delay is never changed.
        if (dontSetDelay)
        {
            return;
        }

        // A request of 0.15 sets 0.141; any request under 0.01 sets 0, so the subtraction never
        // gives a negative delay.
        float De = d - HardWareDelay;

        if(d < 0.01f)
        {
            De = 0;
        }

        CurDelay = De;
    }


    public void Play()
    {
        PlayCur();
    }

    public void Stop()
    {

        if (audioCom.isPlaying)
        {
            audioCom.Stop();
        }

        // Tested as a Unity object, so Stop still works when no SimpleMusicPlayer is attached.
        if(mp)
        {
            mp.Stop();
        }

        if (isAndroid)
        {
            // Here, and in Pause and Continue, the native track is called only after it has
            // loaded.
            if (androidMusic != null && isLoadAndroid)
            {
                androidMusic.Stop();
            }
        }
    }



    public void Dispose()
    {
        Stop();
        if (isAndroid)
        {
        }

        Debug.LogWarning("回收音乐");

    }

    public void Pause()
    {
        audioCom.Pause();

        if (isAndroid)
        {
            if (androidMusic != null && isLoadAndroid)
            {
                androidMusic.Pause();
            }
        }

        Debug.LogWarning("暂停播放");
    }

    public void Continue()
    {
        audioCom.Play();

        if (isAndroid)
        {
            if (androidMusic != null && isLoadAndroid)
            {
                androidMusic.Play();
            }
        }
    }


    /// <summary>
    /// 播放速度比例
    /// </summary>
    public float speedParm
    {
        get
        {
            // 0 means not yet computed; the value is the tempo relative to DefaultBPM, e.g. 145
            // BPM gives 1.25.
            if (mSpeedParm == 0)
            {
                mSpeedParm = curBPM * 1.0f / DefaultBPM;
            }


            return mSpeedParm;
        }

        private set
        {
            mSpeedParm = value;
        }
    }

    void Start()
    {

        

        audioCom.volume = volume;

        if (isAndroid)
        {
            string model = SystemInfo.deviceModel.ToLower();

            // For device models containing either listed substring, delay tuning is turned off,
            // and the native track is created and loaded at startup rather than in Init.
            if(model.Contains("vivo") || model.Contains("samsung"))
            {
                dontSetDelay = true;
                Debug.LogWarning("此类机型不用调延迟 " + model);

                androidMusic = new NoLatencyAudioTrack();
                StartCoroutine(LoadAndroidMusic(3));
            }
            else
            {
                Debug.LogWarning("此类机型使用延迟 " + model);
            }

        }
    }

    public int DelayedSampleTime
    {
        get
        {
            return curKo.GetLatestSampleTime();
        }
    }

    public int curBPM
    {
        get
        {
            return mCurBPM;
        }
        set
        {
            if(value != mCurBPM)
            {
                mCurBPM = value;

                // speedParm is recomputed only when the tempo really changes; if the first tempo
                // equals the stored one, the getter computes it lazily instead.
                speedParm = mCurBPM * 1.0f / DefaultBPM;
            }
          
        }
    }

    public static bool needSaveVolume = false;

    void Update()
    {
        if (isCalcing)
        {
            return;
        }

        if (audioCom.isPlaying)
        {

            // Measuring waits until 0.7 s into the track and uses only positive gaps, where the
            // AudioSource is ahead of the native track.
            if (isAndroid && audioCom.time > 0.7f)
            {
                float aTime = (float)androidMusic.ExactTime();
                if(aTime > 0)
                {
                    float delay = audioCom.time - aTime;

                    if(delay > 0)
                    {
                        if (delay < DelayMin)
                        {
                            DelayMin = delay;
                        }


                        if (DelayMin < ToDelay)
                        {
                            ToDelay = DelayMin;
                        }

                        // Changes apply only after 2 s of playback. The test subtracts
                        // HardWareDelay because SetDelay stores the reduced value, so an unchanged
                        // target is not written again.
                        if (audioCom.time > 2)
                        {
                            if (ToDelay - HardWareDelay != CurDelay)
                            {
                                SetDelay(ToDelay);
                            }
                        }

                    }
                    

                }

            }


            // Read from the Koreography and published every frame while the AudioSource plays.
            curSample = DelayedSampleTime;

            if (eventOnMusicPlay != null) eventOnMusicPlay(curSample);   
        }


        // Saving happens in Update when the static flag is set, so other code only needs to raise
        // the flag; it stores this volume and the SoundManager music and sound volumes.
        if(needSaveVolume)
        {
            needSaveVolume = false;

            SaveVolume();

            SoundManager.SaveMusicVolume();
            SoundManager.SaveSoundVolume();
        }
    }

    public static void SaveVolume()
    {
        PlayerPrefs.SetFloat("RhythmVolume", volume);
    }

    public void KMDebug()
    {
        Debug.Log(Time.deltaTime + " ---------" + Time.unscaledDeltaTime, gameObject);
    }

    public void KMEditor()
    {
        Debug.Log(" ---------KMEditor----------", gameObject);
    }
}
