/*
 * Keeps one background track audible at a time. Serialized BGMusic components are found by clip
 * name, and one coroutine crossfades from the previous name to the current one. The names, the
 * running coroutine, the fade flag and the faded tracks are all static, so the static calls act on
 * the single scene instance and need it to exist. When BattleFlow reports a dancer flow, the music
 * is faded out and stopped. Update ramps the reverb on the track chosen by SetEffect.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ZenveRix;

public class BGMCtrl : Singleton<BGMCtrl> 
{
	[SerializeField]
	private BGMusic[] music;
	private bool isDance = false;

	/// <summary>
	/// curSoundName is the track to fade in and preSoundName the one to fade out; a finished
	/// fade-in copies the first into the second.
	/// </summary>
	public static string curSoundName
	{
		get;
		private set;
	}
	private static string preSoundName = string.Empty;

	/// <summary>
	/// Held so that a new request can stop the running fade before starting its own.
	/// </summary>
	private static IEnumerator curIEnumerator;
	private static bool isFading = false;

	private static BGMusic curFadeIn;
    private static BGMusic curFadeOut;
	//关闭音效所需要的时间
    public float effTimeMax = 2f;

	[DisableEdit]
	public BGMusic efMusic;
	[DisableEdit]
	public bool enableEffect = false;
	[DisableEdit]
	public float effTimeParm;
	[DisableEdit]
	public bool isOpenEff;

    //***********************************************
	void Start()
	{
		// OnDestroy removes these handlers and clears the static names, so a later instance does
		// not inherit them.
		BattleFlow.eventOnFlowEnter += OnEnter;
		SoundManager.eventOnMusicVolume += OnVolume;
		// 基本背景音乐
		SoundManager.PlayMusic("backSound", true);
        FadeIn("BGM_Normal");
	}
	//对象销毁的时候
	void OnDestroy()
	{
		BattleFlow.eventOnFlowEnter -= OnEnter;
		SoundManager.eventOnMusicVolume -= OnVolume;
		preSoundName = string.Empty;
		curSoundName = string.Empty;
	}

	void OnVolume(float f)
	{
		if(curFadeIn != null)
		{
			curFadeIn.SetVolume(f);
		}
	}

	void OnEnter(BattleFlowType tp)
	{
		if(BattleFlow.IsDancerFlow())
		{
			// isDance makes each switch happen only once, however many flow events arrive.
			if(!isDance)
			{
                FadeOutCurrent();

				SoundManager.StopMusic();
				isDance = true;
			}
		}
		else
		{
			if(isDance)
			{
				FadeCaller(GlobalParms.GetFloat("bgm_fadeIn_time"), 0);

				SoundManager.PlayMusic("backSound", true);
				isDance = false;
			}
		}
	}
	//调用淡入 淡出
	public static void FadeCaller(float fadeInTime, float fadeOutTime)
	{
		if (Singleton<BGMCtrl>.instance)
		{
			curIEnumerator = Fade(fadeInTime, fadeOutTime);
			Singleton<BGMCtrl>.instance.StartCoroutine(curIEnumerator);
		}
		
	}

	static IEnumerator Fade(float timeIn, float timeOut)
	{
		// A time of zero or less turns that half of the fade off. If a fade is already running,
		// its tracks are paused first.
		bool isFadeIn = timeIn > 0;
		bool isFadeOut = timeOut > 0;
		// 初始化
		if(isFading)
		{
			if(isFadeIn && curFadeIn != null)
			{
				curFadeIn.Pause();
			}
			if(curFadeOut != null)
			{
				curFadeOut.Pause();
			}
		}
		isFading = true;
		float curTime = 0;
		if(isFadeIn)
		{
			curFadeIn = GetMusic(curSoundName);
		}
		if(isFadeOut)
		{
			curFadeOut = GetMusic(preSoundName);
			// When the names match, nothing fades out, so the same track is not driven both up and
			// down.
			if(isFadeIn && (curSoundName == preSoundName))
			{
				curFadeOut = null;
			}
		}
		//重置被淡入背景音乐音量为0
		if(isFadeIn && curFadeIn)
		{
			curFadeIn.SetVolume(0);
			curFadeIn.Play();
		}
		
		
		// The loop lasts for the longer of the two times, and Lerp clamps its factor, so the
		// shorter side holds its end value. For example, with a 1s fade-in and a 0.3s fade-out,
		// the old track is silent from 0.3s on.
		float maxTime = Mathf.Max(timeIn, timeOut);
		while (isFading && curTime < maxTime) 
		{
			
			yield return null;
			curTime += KMTime.deltaTime;
			// 被淡入的开始逐步增加
			if(isFadeIn && curFadeIn)
			{
				curFadeIn.SetVolume(Mathf.Lerp(0, SoundManager.musicVolume, curTime / timeIn));
			}
			// 被淡出的背景音乐开始逐步减小
			if(isFadeOut && curFadeOut)
			{
				curFadeOut.SetVolume(Mathf.Lerp(SoundManager.musicVolume, 0, curTime / timeOut));
			}
		}
		// 结束
		if(isFading)
		{
			if(isFadeOut && curFadeOut)
			{
				curFadeOut.Pause();
				curFadeOut = null;
			}
			//将curSoundName 的名字传递到preSound
			if(isFadeIn)
			{
				// After this, the next FadeIn will fade this track out.
				preSoundName = curSoundName;
			}
			isFading = false;
		}
	}

	// 淡出正在播放背景音乐
	public static void FadeOutCurrent()
	{
		if(string.IsNullOrEmpty(curSoundName))
			return;

		// Fades the current track out over 0.3s while keeping its name as current.
		preSoundName = curSoundName;
		FadeCaller(0f, 0.3f);
	}
	// 背景音乐淡入
	public static void FadeIn(string name)
	{
		// A request for the current track is ignored. Otherwise the running fade stops and a
		// crossfade with the configured times starts.
		if(name == curSoundName)
		{
			return;
		}
		
		curSoundName = name;
		if(isFading && curIEnumerator != null)
		{
			Singleton<BGMCtrl>.instance.StopCoroutine(curIEnumerator);
		}
		//做一个淡入淡出
		FadeCaller(GlobalParms.GetFloat("bgm_fadeIn_time"), GlobalParms.GetFloat("bgm_fadeOut_time"));
	}

	public static void BackToPre()
	{
		if(isFading && curIEnumerator != null)
		{
			Singleton<BGMCtrl>.instance.StopCoroutine(curIEnumerator);
		}

		// Fades the current name in again with no fade-out.
		FadeCaller(GlobalParms.GetFloat("bgm_fadeIn_time"), 0);
	}

	// 当淡入淡出没有结束时再次切换到前一个背景音乐
	public static void FadeBack()
	{
		// Swaps the two names so the previous track becomes current, then fades it in with no
		// fade-out.
		string tmp = curSoundName;
		curSoundName = preSoundName;
		preSoundName = tmp;
		if(isFading && curIEnumerator != null)
		{
			Singleton<BGMCtrl>.instance.StopCoroutine(curIEnumerator);
		}
		
	FadeCaller(GlobalParms.GetFloat("bgm_fadeIn_time"), 0);
	}
	

	// 通过音乐名字获取脚本
	static BGMusic GetMusic(string name)
	{
		// The first match wins. Returns null for an empty name, a missing instance or no match.
		if(string.IsNullOrEmpty(name))
			return null;

		if(Singleton<BGMCtrl>.instance)
		{
			for (int i = 0; i < Singleton<BGMCtrl>.instance.music.Length; i++) 
			{
				if(Singleton<BGMCtrl>.instance.music[i].clipName == name)
				{
					return Singleton<BGMCtrl>.instance.music[i];
				}
			}
		}
		return null;
	}

	public static void SetEffect(bool isOpen)
	{
		Singleton<BGMCtrl>.instance.enableEffect =  true;
		Singleton<BGMCtrl>.instance.isOpenEff = isOpen;
		// When the target changes, reverb is turned off on the old track before curFadeIn takes
		// over.
		if(Singleton<BGMCtrl>.instance.efMusic != curFadeIn)
		{
			//Change Music，取消上一次音效
			if(Singleton<BGMCtrl>.instance.efMusic)
				Singleton<BGMCtrl>.instance.efMusic.SetEff(false);
		}
		Singleton<BGMCtrl>.instance.efMusic = curFadeIn;

		if(Singleton<BGMCtrl>.instance.efMusic)
			Singleton<BGMCtrl>.instance.efMusic.SetEff(true);
	}


    //改变音效啊
	void Update()
	{
		if(enableEffect && efMusic)
		{
			if(isOpenEff)
			{
				// effTimeParm moves across 0..1 over effTimeMax seconds and stops at either end.
				effTimeParm += KMTime.deltaTime / effTimeMax;
				if(effTimeParm > 1)
				{
					enableEffect = false;
					effTimeParm = 1;
				}
			}
			else
			{
				effTimeParm -= KMTime.deltaTime / effTimeMax;
				if(effTimeParm < 0)
				{
					enableEffect = false;
					effTimeParm = 0;
				}
			}
			int value = 0;
			// The dry level runs from 0 to -3000, so an effTimeParm of 0.5 gives -1500. Returning
			// to 0 disables the filter.
			value = (int)Mathf.Lerp(0, -3000, effTimeParm);
			efMusic.SetEffValue(value);
			if(value == 0)
			{
				efMusic.SetEff(false);
			}
		}
	
	}

    /// <summary>
    /// 当前的背景音乐的时间
    /// </summary>
    /// <returns>The cur music play time.</returns>
    public float GetCurMusicPlayTime()
    {
        BGMusic curBG = GetMusic(curSoundName);
        if (curBG != null)
        {
            return curBG.GetCurTime();
        }
        return -1f;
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
