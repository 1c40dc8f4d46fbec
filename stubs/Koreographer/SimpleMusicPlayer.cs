// Stand-in for Koreographer's SimpleMusicPlayer: plays a Koreography on the object's AudioSource and fires its events.
using UnityEngine;

namespace SonicBloom.Koreo.Players
{
	/// <summary>
	/// While the AudioSource plays, the Koreography's sample time follows the audio position less the event
	/// delay, and the events that time passes go to the Koreographer's callbacks.
	/// </summary>
	[RequireComponent(typeof(AudioSource))]
	public class SimpleMusicPlayer : MonoBehaviour
	{
		Koreography koreo;
		AudioSource audioCom;
		int startSample;
		int processedTime;

		public void LoadSong(Koreography koreography, int startSampleTime, bool autoPlay)
		{
			koreo = koreography;
			startSample = startSampleTime;
			Koreographer.Instance.LoadKoreography(koreo);
			audioCom = GetComponent<AudioSource>();
			audioCom.Stop();
			audioCom.clip = koreo.SourceClip;
			processedTime = DelayedTime();
			koreo.latestSampleTime = processedTime;
			if (autoPlay)
			{
				audioCom.Play();
			}
		}

		public void Stop()
		{
			if (audioCom != null)
			{
				audioCom.Stop();
			}
		}

		int DelayedTime()
		{
			double samples = startSample + (double)audioCom.time * koreo.SampleRate;
			return (int)(samples - Koreographer.Instance.EventDelayInSeconds * koreo.SampleRate);
		}

		void Update()
		{
			if (koreo == null || !audioCom.isPlaying)
			{
				return;
			}
			int time = DelayedTime();
			koreo.latestSampleTime = time;
			if (time > processedTime)
			{
				Koreographer.Instance.ProcessKoreography(koreo, processedTime, time);
				processedTime = time;
			}
		}
	}
}
