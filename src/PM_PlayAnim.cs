/*
 * Plays a named clip on a legacy Animation component with a chosen wrap mode and an optional
 * target duration, then notifies a role animation controller. The overloads write their arguments
 * into the public fields and then call the parameterless PlayAnim, so those values persist for
 * later plays.
 */
using UnityEngine;

public class PM_PlayAnim : MonoBehaviour
{
    public Animation anim;
    public string animName;
    public float playTimeForSpeed;
    public WrapMode wrapMode;
    public Anim_RoleCtrl roleAnimCtrl;


    public float AnimTime {
        get
        {
            // Clip length in seconds, or 0 when no clip of that name exists.
            AnimationClip clip = anim.GetClip(animName);
            if (clip != null)
            {
                return clip.length;
            }
            return 0;
        }
    }

	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}

    [ContextMenu("播放")]
    public void PlayAnim() {
        if (anim)
        {
            AnimationClip clip = anim.GetClip(animName);
            if (clip != null)
            {
                anim.clip = clip;
                anim.wrapMode = wrapMode;
                // Zero means normal speed; otherwise speed is scaled so the clip lasts
                // playTimeForSpeed seconds, e.g. a 2 s clip with playTimeForSpeed 4 gets speed
                // 0.5.
                if (playTimeForSpeed == 0)
                {
                    anim[animName].speed = 1;
                }
                else
                {
                    anim[animName].speed = clip.length / playTimeForSpeed;
                }
                anim.Play();
                // Sample applies the current animation state right away instead of waiting for the
                // next animation update.
                anim.Sample();

                if (roleAnimCtrl) {
                    roleAnimCtrl.EventOnPlay();
                }
            }
        }
    }

    public void PlayAnim(string name) {
        if (anim) {
            animName = name;
            PlayAnim();
        }
    }

    public void PlayAnim(string name, float playTimeForSpeed) {
        if (anim)
        {
            animName = name;
            this.playTimeForSpeed = playTimeForSpeed;
            PlayAnim();
        }
    }

    public void PlayAnim(string name, WrapMode wrapMode)
    {
        if (anim)
        {
            animName = name;
            this.wrapMode = wrapMode;
            PlayAnim();
        }
    }

    public void PlayAnim(string name, float playTimeForSpeed,WrapMode wrapMode)
    {
        if (anim)
        {
            animName = name;
            this.playTimeForSpeed = playTimeForSpeed;
            this.wrapMode = wrapMode;
            PlayAnim();
        }
    }
}
