/*
 * Wraps one AudioSource and its reverb filter for BGMCtrl, which finds it by clip name and drives
 * its volume, play, pause and reverb through these methods.
 */
using UnityEngine;

public class BGMusic : MonoBehaviour
{
    [SerializeField]
    private AudioSource audioSource;

    [SerializeField]
    private AudioReverbFilter effReverb;


    //是否存在Clip
    private bool hasClip
    {
        get
        {
            return audioSource && audioSource.clip;
        }
    }

    /// <summary>
    /// Returns empty when there is no source or clip, so such a track never matches a lookup by
    /// name.
    /// </summary>
    public string clipName
    {
        get
        {
            if (hasClip)
            {
                return audioSource.clip.name;
            }
            return string.Empty;
        }
    }
    //***********************************
    void Start()
    {
        //调整游戏物体的名字  进入场景的时候
        if (hasClip)
        {
            gameObject.name = clipName;
        }
    }

    public void SetVolume(float volume)
    {
        if (audioSource)
        {
            audioSource.volume = volume;
        }
    }
    //播放没有播放
     public void Play()
    {
        // Starts the source only when it is not already playing, so a repeated fade-in does not
        // restart a track that is already audible.
        if (hasClip && !audioSource.isPlaying)
        {
            audioSource.Play();
        }
    }
  
    public void Pause()
    {
        if (hasClip)
        {
            audioSource.Pause();
        }
    }

    public void SetEff(bool eb)
    {
        // The filter is written only when its state actually changes.
        if(effReverb && eb != effReverb.enabled)
        {
            effReverb.enabled = eb;
        }
    }

    public void SetEffValue(int dryLv)
    {
        if(effReverb)
        {
            effReverb.dryLevel = (float)dryLv;
        }
    }
    
    /// <summary>
    /// 获得当前背景音乐的播放时间
    /// </summary>
    /// <returns>The current time.</returns>
    public float GetCurTime()
    {
        if (audioSource)
        {
            return audioSource.time;
        }
        return -1f;
    }

}
