// Stand-in for the low-latency Android audio track plugin: no sound, its clock runs with game time while playing.
using System;
using UnityEngine;

/// <summary>
/// Global namespace, so the files importing Assets.Plugins.Android.NorraVel and those importing
/// Assets.Plugins.Android.ShikiShiki all find this one class.
/// </summary>
public class NoLatencyAudioTrack
{
	public AudioClip curClip { get; private set; }
	bool playing;
	/// <summary>Seconds played up to the last Play or Pause.</summary>
	double position;
	float playedAt;

	/// <summary>Takes the clip at once and reports success.</summary>
	public void Load(AudioClip clip, Action<bool> onLoaded)
	{
		Debug.Log("No-latency track stand-in: load " + (clip != null ? clip.name : "null"));
		curClip = clip;
		position = 0;
		playing = false;
		onLoaded(true);
	}

	public void Play()
	{
		if (!playing)
		{
			playing = true;
			playedAt = Time.time;
		}
	}

	public void Pause()
	{
		position = ExactTime();
		playing = false;
	}

	public void Stop()
	{
		position = 0;
		playing = false;
	}

	public void SetVolume(float volume)
	{
		Debug.Log("No-latency track stand-in: volume " + volume);
	}

	/// <summary>Seconds into the clip, stopping at its end.</summary>
	public double ExactTime()
	{
		double time = playing ? position + Time.time - playedAt : position;
		return curClip != null && curClip.length > 0 ? Math.Min(time, curClip.length) : time;
	}
}
