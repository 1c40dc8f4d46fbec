/*
 * Displays the gap between Unity's AudioSource playback time and the Android low-latency track's
 * time. The display refreshes on each music-play event from RhythmManager, and SetToDelay can copy
 * that gap into the Koreographer event delay. The static-event subscription made in Start is
 * removed in OnDestroy, so the event stops calling this object once it is destroyed.
 */
using UnityEngine;
using UnityEngine.UI;
using SonicBloom.Koreo;
using SonicBloom.Koreo.Players;
using Assets.Plugins.Android.ShikiShiki;
/// <summary>
/// 显示音乐的延迟以及播放进度
/// </summary>
public class Test_MusicDelayShow : MonoBehaviour
{
    [SerializeField]
    Text txt;
    RhythmManager manager
    {
        get
        {
            return RhythmManager.instance;
        }
    }


    AudioSource curUnityAudio
    {
        get
        {
            return manager.audioCom;
        }
    }

    NoLatencyAudioTrack androidMusic
    {
        get
        {
            return manager.androidMusic;
        }
    }
    float delay = 0;
    // Use this for initialization
    void Start ()
    {
        RhythmManager.eventOnMusicPlay += OnPlay;
    }

    void OnDestroy()
    {
        RhythmManager.eventOnMusicPlay -= OnPlay;
    }
	
	// Update is called once per frame
	void Update ()
    {

    }

    void OnPlay(int sample)
    {
        Refresh();
    }

    public void Refresh()
    {
        // Nothing is shown when the rhythm manager has no Android track.
        if(androidMusic != null)
        {
            string str = string.Empty;
            float aa = (float)androidMusic.ExactTime();
            str += "U:" + curUnityAudio.time.ToString("f2");
            str += "\nA:" + aa.ToString("f2");
            // A positive result means Unity's clock is ahead: U 12.40 and A 12.25 give U-A 0.15.
            // The gap is kept for SetToDelay.
            delay = curUnityAudio.time - aa;
            str += "\nU-A " + delay.ToString("f2");
            str += "\nMin:" + RhythmManager.DelayMin.ToString("f3");
            txt.text = str;
        }
    }

    public void SetToDelay()
    {
        if (androidMusic != null)
        {
            // Uses the gap from the last Refresh, which is 0 before any refresh has run.
            Koreographer.Instance.EventDelayInSeconds = delay;
        }
    }
    public void KMDebug()
    {
        Debug.Log(2.5352235f.ToString("f3"));
    }

    public void KMEditor()
    {
        Debug.Log(" ---------KMEditor----------", gameObject);
    }
}
