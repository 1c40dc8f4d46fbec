/*
 * Drives a legacy Animation component. Each non-miss hit from ComboManager asks ResManager for a
 * clip, chosen from the current one, and restarts playback with it. Start subscribes to the hit
 * event and OnDestroy removes the subscription.
 */
using UnityEngine;
using System.Collections;


public class Demo_DancerAnim : MonoBehaviour {


	[SerializeField]
	private Animation anim;


	[SerializeField]
	[ZenveRix.DisableEdit]
	private AnimationClip curClip;
	void Start () 
	{
		ComboManager.eventOnHit += OnHit;

	}



	void OnDestroy ()
	{
		ComboManager.eventOnHit -= OnHit;
	}

	void OnQteTip(int beatIndex, int tipIndex)
	{
		Play ();
	}

	void OnHit(ComboType tp)
	{
		// A miss leaves the current clip playing and picks no new one.
		if (tp == ComboType.Miss) {

		} else {
			Play ();
		}
	}

	void OnTip(int index)
	{
		Play ();
	}

	void Play()
	{
		AnimationClip clip =  ZenveRix.ResourcesInstance<ResManager>.instance.GetDancerAnimRandom(curClip);
		Play (clip);
	}

	void Play(AnimationClip clip)
	{
		curClip = clip;
		anim.Stop ();
		anim.clip = curClip;
		anim.Play ();

	}

	IEnumerator PlayCur()
	{
		yield return new WaitForEndOfFrame ();
		anim.clip = curClip;
		anim.Play ();
	}

	void Update () 
	{
	
	}

	public void KMDebug()
	{
		// Steps to the next clip from GetNextClip, where Play() asks for a random one.
		Play (ZenveRix.ResourcesInstance<ResManager>.instance.GetNextClip (curClip));

		Debug.Log (" ---------KMDebug----------", gameObject);
	}

	public void KMEditor()
	{
		anim.Play ("Idle");
		Debug.Log (" ---------KMEditor----------", gameObject);
	}
}
