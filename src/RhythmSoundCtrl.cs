/*
 * Plays named note sounds at RhythmManager's volume through either the Android music manager or
 * the SoundManager. On the non-Android path it adds a haptic impact for three percussion sounds.
 * Impacts are limited to one between two Update calls of the instance that Start stores.
 */
using UnityEngine;

/// <summary>
/// 音符的播放
/// </summary>
public class RhythmSoundCtrl:MonoBehaviour
{
    static RhythmSoundCtrl mInstance;

    private bool isTapticing;

    void Start()
    {
        mInstance = this;
    }

    void Update()
    {
        if (isTapticing)
        {
            isTapticing = false;
        }
    }

    void Taptic()
    {
        if (!isTapticing)
        {
            TapticPlugin.TapticManager.Impact(TapticPlugin.ImpactFeedback.Midium);
            isTapticing = true;
        }
    }

    /// <summary>
    /// 播放音符使用Android或者KM的播放模块
    /// </summary>
    public static bool isAndroid = true;
    public static void PlaySound(string name)
    {
        if (RhythmManager.isAndroid)
        {
            Singleton<AndroidMusicManager>.instance.Play(name, RhythmManager.volume);
        }
        else
        {
            ZenveRix.SoundManager.ForcePlaySound(name, RhythmManager.volume);

            // Haptics need an instance whose Start has run; without one, the sound still plays.
            if (mInstance)
            {
                switch (name)
                {
                    case "Chan1":
                    case "Battle_SE_Drum":
                    case "SandHammer1":
                        mInstance.Taptic();
                        break;
                }
            }
        }
    }
}
