/*
 * Plays any clip through an Animator by putting it into the "Demo" slot of an override controller
 * and then starting the "Dancing" state. Play builds that override on the innermost base
 * controller, so calling it again replaces the slot instead of nesting overrides. Replay plays the
 * stored clip again.
 */
using UnityEngine;

public class DancerAnim : MonoBehaviour {


	[SerializeField]
	private Animator anim;

	[SerializeField]
	[ZenveRix.DisableEdit]
	private AnimationClip curClip;

	const string DefaultClip = "Demo";



	private AnimatorOverrideController overrideController;

	private void Start()
	{
		if (anim == null) {
			anim = GetComponent<Animator> ();
		}
	}

	/// <summary>
	/// Unwraps nested override controllers until a plain controller remains. For example, override
	/// A wrapping override B wrapping base C returns C. Play depends on this: after the first call
	/// the Animator already holds overrideController, and without unwrapping, the override would be
	/// set as its own base.
	/// </summary>
	public RuntimeAnimatorController GetEffectiveController()
	{
		RuntimeAnimatorController controller = anim.runtimeAnimatorController;
		AnimatorOverrideController overrides = controller as AnimatorOverrideController;
		while (overrides != null)
		{
			controller = overrides.runtimeAnimatorController;
			overrides = controller as AnimatorOverrideController;
		}
		return controller;
	}

	public void Play(AnimationClip clip)
	{
		if (clip == null) {
			return;
		}

		string keyClipName = DefaultClip;
		if (overrideController == null)
		{
			overrideController = new AnimatorOverrideController();
		}
		overrideController.runtimeAnimatorController = GetEffectiveController();
		overrideController[keyClipName] = clip;
		anim.runtimeAnimatorController = overrideController;
		curClip = clip;
		anim.StopPlayback ();
		anim.Play ("Dancing");

	}

    public void SetSpeed(float speed)
    {
        anim.speed = speed;
    }

	public void Replay()
	{
		Play (curClip);
	}

    public void KMDebug()
    {

    }
    public void KMEditor()
    {

    }

}
