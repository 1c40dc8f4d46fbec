using System;
using UnityEngine;

/// <summary>
/// Moves this transform along a WayController's path over its pathTime.
/// </summary>
public class WayAnimator : MonoBehaviour
{
	public enum modes
	{
		once
	}

	[SerializeField]
	WayController way;
	[SerializeField]
	modes mode;

	bool isPlaying;
	float time;

	/// <summary>
	/// Raised when the path has been flown to its end.
	/// </summary>
	public event Action AnimFinished;

	public void SetParms(WayController way, modes mode)
	{
		this.way = way;
		this.mode = mode;
	}

	public void Play()
	{
		isPlaying = true;
	}

	/// <summary>
	/// Stops where it is; Play goes on from there.
	/// </summary>
	public void Stop()
	{
		isPlaying = false;
	}

	/// <summary>
	/// Jumps to this many seconds along the path.
	/// </summary>
	public void Seek(float t)
	{
		time = t;
		transform.position = way.GetPos(time / way.pathTime);
	}

	void Update()
	{
		if (!isPlaying)
		{
			return;
		}
		Seek(time + Time.deltaTime);
		if (time >= way.pathTime)
		{
			isPlaying = false;
			if (AnimFinished != null)
			{
				AnimFinished();
			}
		}
	}
}
