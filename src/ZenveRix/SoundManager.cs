using System;
using System.Collections.Generic;
using UnityEngine;

namespace ZenveRix
{
	/// <summary>
	/// Plays sound effects and music by clip name (Resources/Sound/name) through AudioSources on a
	/// hidden object kept across scenes. The two volumes are saved in PlayerPrefs.
	/// </summary>
	public class SoundManager : MonoBehaviour
	{
		/// <summary>
		/// One sound in play: it lasts its length (the clip, or the time asked for, looping), fading in
		/// at the start and out after the length.
		/// </summary>
		class Playing
		{
			public string name;
			public AudioSource source;
			public float time;
			public float length;
			public float fadeIn;
			public float fadeOut;
			public float scale;
		}

		const string MusicKey = "MusicVolume";
		const string SoundKey = "SoundVolume";

		public static event Action<float> eventOnMusicVolume;
		public static event Action<float> eventOnSoundVolume;

		static SoundManager mInstance;
		static float mMusicVolume = -1;
		static float mSoundVolume = -1;

		Dictionary<string, AudioClip> clips = new Dictionary<string, AudioClip>();
		List<Playing> playing = new List<Playing>();
		AudioSource oneShot;
		AudioSource music;
		/// <summary>Volume factor of the sounds in play, set by SetVolumeToCurList.</summary>
		float listVolume = 1;

		public static SoundManager instance
		{
			get
			{
				if (mInstance == null)
				{
					GameObject go = new GameObject("SoundManager");
					DontDestroyOnLoad(go);
					mInstance = go.AddComponent<SoundManager>();
					mInstance.oneShot = go.AddComponent<AudioSource>();
					mInstance.music = go.AddComponent<AudioSource>();
				}
				return mInstance;
			}
		}

		public static float musicVolume
		{
			get
			{
				if (mMusicVolume < 0)
				{
					mMusicVolume = PlayerPrefs.GetFloat(MusicKey, 1);
				}
				return mMusicVolume;
			}
			set
			{
				mMusicVolume = value;
				instance.music.volume = value;
				if (eventOnMusicVolume != null)
				{
					eventOnMusicVolume(value);
				}
			}
		}

		public static float soundVolume
		{
			get
			{
				if (mSoundVolume < 0)
				{
					mSoundVolume = PlayerPrefs.GetFloat(SoundKey, 1);
				}
				return mSoundVolume;
			}
			set
			{
				mSoundVolume = value;
				instance.RefreshVolumes();
				if (eventOnSoundVolume != null)
				{
					eventOnSoundVolume(value);
				}
			}
		}

		public static void SaveMusicVolume()
		{
			PlayerPrefs.SetFloat(MusicKey, musicVolume);
		}

		public static void SaveSoundVolume()
		{
			PlayerPrefs.SetFloat(SoundKey, soundVolume);
		}

		/// <summary>
		/// The clip of that name; a missing one is missing art and gets a blank clip of that name.
		/// </summary>
		public AudioClip GetSound(string name)
		{
			AudioClip clip;
			if (!clips.TryGetValue(name, out clip))
			{
				clip = Resources.Load("Sound/" + name, typeof(AudioClip)) as AudioClip;
				if (clip == null)
				{
					clip = new AudioClip();
					clip.name = name;
				}
				clips[name] = clip;
			}
			return clip;
		}

		/// <summary>
		/// A time above 0 loops the sound for that many seconds, then fades it out over fadeOut.
		/// </summary>
		public static void PlaySound(string name, Vector3 pos = default(Vector3), float time = 0, float fadeIn = 0, float fadeOut = 0)
		{
			instance.Play(name, pos, time, fadeIn, fadeOut, 1);
		}

		/// <summary>
		/// Like PlaySound, at the volume factor last given to SetVolumeToCurList.
		/// </summary>
		public static void PlaySoundAndSetVol(string name, Vector3 pos, float time, float fadeIn)
		{
			instance.Play(name, pos, time, fadeIn, 0, instance.listVolume);
		}

		/// <summary>
		/// For sounds repeated quickly (taps, cheers): a new one replaces the one still playing.
		/// </summary>
		public static void PlayRangeSound(string name, Vector3 pos)
		{
			StopSound(name);
			PlaySound(name, pos);
		}

		/// <summary>
		/// Plays at this volume whatever the sound volume is.
		/// </summary>
		public static void ForcePlaySound(string name, float vol)
		{
			instance.oneShot.PlayOneShot(instance.GetSound(name), vol);
		}

		public static void StopSound(string name)
		{
			List<Playing> list = instance.playing;
			for (int i = list.Count - 1; i >= 0; i--)
			{
				if (list[i].name == name)
				{
					instance.Remove(i);
				}
			}
		}

		/// <summary>
		/// The named sounds in play fade out after this many more seconds.
		/// </summary>
		public static void SetSoundWaitFadeOutTime(string name, float time)
		{
			foreach (Playing p in instance.playing)
			{
				if (p.name == name)
				{
					p.length = p.time + time;
				}
			}
		}

		/// <summary>
		/// Sets the volume factor (0 mutes, 1 restores) of every sound in play.
		/// </summary>
		public static void SetVolumeToCurList(float volume)
		{
			instance.listVolume = volume;
			foreach (Playing p in instance.playing)
			{
				p.scale = volume;
			}
			instance.RefreshVolumes();
		}

		public static void PlayMusic(string name, bool loop)
		{
			AudioSource source = instance.music;
			source.clip = instance.GetSound(name);
			source.loop = loop;
			source.volume = musicVolume;
			source.Play();
		}

		public static void StopMusic()
		{
			instance.music.Stop();
		}

		void Play(string name, Vector3 pos, float time, float fadeIn, float fadeOut, float scale)
		{
			AudioClip clip = GetSound(name);
			GameObject go = new GameObject(name);
			go.transform.SetParent(transform);
			go.transform.position = pos;
			Playing p = new Playing();
			p.name = name;
			p.source = go.AddComponent<AudioSource>();
			p.length = time > 0 ? time : clip.length;
			p.fadeIn = fadeIn;
			p.fadeOut = fadeOut;
			p.scale = scale;
			p.source.clip = clip;
			p.source.loop = time > 0;
			p.source.volume = Volume(p);
			p.source.Play();
			playing.Add(p);
		}

		void Update()
		{
			for (int i = playing.Count - 1; i >= 0; i--)
			{
				Playing p = playing[i];
				p.time += Time.unscaledDeltaTime;
				if (p.time >= p.length + p.fadeOut)
				{
					Remove(i);
				}
				else
				{
					p.source.volume = Volume(p);
				}
			}
		}

		float Volume(Playing p)
		{
			float v = soundVolume * p.scale;
			if (p.time < p.fadeIn)
			{
				v *= p.time / p.fadeIn;
			}
			if (p.time > p.length)
			{
				v *= 1 - (p.time - p.length) / p.fadeOut;
			}
			return v;
		}

		void RefreshVolumes()
		{
			foreach (Playing p in playing)
			{
				p.source.volume = Volume(p);
			}
		}

		void Remove(int index)
		{
			Playing p = playing[index];
			playing.RemoveAt(index);
			p.source.Stop();
			Destroy(p.source.gameObject);
		}
	}
}
