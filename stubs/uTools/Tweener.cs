// Stand-in for uTools' Tweener base: eases a factor 0..1 over a duration, forward or reverse, on unscaled time.
using System;
using UnityEngine;

namespace uTools
{
	/// <summary>
	/// Ease curves the tweens can use.
	/// </summary>
	public enum EaseType
	{
		linear,
		easeOutBack
	}

	/// <summary>
	/// Runs while enabled: waits delay seconds, then moves the factor toward 1 (forward) or 0 (reverse)
	/// over duration seconds, samples it through the ease each frame, and at the end disables itself and
	/// raises eventOnFinish. Unscaled time, so UI tweens go on while the game is paused.
	/// </summary>
	public abstract class Tweener : MonoBehaviour
	{
		public EaseType method = EaseType.linear;
		public float delay;
		public float duration = 1f;
		public Action eventOnFinish;

		protected bool isForward = true;
		float factor;
		float delayLeft;

		protected virtual void Start()
		{
		}

		void Update()
		{
			if (delayLeft > 0f)
			{
				delayLeft -= Time.unscaledDeltaTime;
				return;
			}
			factor += (isForward ? 1f : -1f) * Time.unscaledDeltaTime / duration;
			bool isFinished = isForward ? factor >= 1f : factor <= 0f;
			factor = Mathf.Clamp01(factor);
			Sample(factor, isFinished);
			if (isFinished)
			{
				enabled = false;
				if (eventOnFinish != null)
				{
					eventOnFinish();
				}
			}
		}

		public void Play(bool forward)
		{
			isForward = forward;
			delayLeft = delay;
			enabled = true;
		}

		public void PlayForward()
		{
			Play(true);
		}

		public void PlayReverse()
		{
			Play(false);
		}

		/// <summary>
		/// Back to the start of the current direction, and samples it.
		/// </summary>
		public void ResetToBeginning()
		{
			factor = isForward ? 0f : 1f;
			delayLeft = delay;
			Sample(factor, false);
		}

		/// <summary>
		/// Sets the factor and applies it through the ease.
		/// </summary>
		public void Sample(float factor, bool isFinished)
		{
			this.factor = Mathf.Clamp01(factor);
			OnUpdate(Ease(this.factor), isFinished);
		}

		float Ease(float t)
		{
			if (method == EaseType.easeOutBack)
			{
				const float s = 1.70158f;
				t -= 1f;
				return t * t * ((s + 1f) * t + s) + 1f;
			}
			return t;
		}

		protected abstract void OnUpdate(float factor, bool isFinished);
	}
}
