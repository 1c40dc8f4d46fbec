/*
 * Registers each instance in a static table under its animName, so any code can trigger a named
 * animation, optionally after a delay, through Play or PlayByTime. A playing animation is not
 * restarted. When soundName is set, the sound is limited to once per 0.1 s by a countdown that
 * Update advances.
 */
using System.Collections.Generic;
using UnityEngine;
using ZenveRix;

public class UIMoneyAnim : MonoBehaviour {
    public string animName;
    public string soundName;
    private static Dictionary<string, UIMoneyAnim> dict = new Dictionary<string, UIMoneyAnim>();

    private float timeParam;
    private bool canUpdate;

    [SerializeField] private Animation anim;

    private void Awake()
    {
        // animName must be unique among live instances: Dictionary.Add throws on a duplicate key
        // and on a null name.
        dict.Add(animName, this);
        if (!string.IsNullOrEmpty(soundName)) { canUpdate = true; }
    }

    private void OnDestroy()
    {
        // Removes the entry only if it still maps to this instance, so a later registration under
        // the same name is kept.
        if (dict.ContainsKey(animName) && dict[animName] == this)
            dict.Remove(animName);
    }

    private void Update()
    {
        if (!canUpdate) { return; }
        if (timeParam > 0f) { timeParam -= Time.deltaTime; }
        
    }

    private void PlayAnim()
    {
        if (anim && !anim.isPlaying)
        {
            anim.Stop();
            anim.Play();
        }

        // E.g. two calls 0.05 s apart both replay the animation if it has stopped, but only the
        // first plays the sound.
        if (canUpdate && timeParam <= 0f)
        {
            timeParam = 0.1f;
            SoundManager.PlaySound(soundName, this.transform.position);
        }
    }

    private void PlayAnimByTime(float time)
    {
        // Invoke calls PlayAnim by its name after the delay, so renaming PlayAnim breaks this
        // call.
        Invoke("PlayAnim", time);
    }

    void Start () {
        
	}

    public static void Play(string name)
    {
        if (dict.ContainsKey(name))
        {
            dict[name].PlayAnim();
        }
        else
        {
            // Unknown names are only logged.
            Debug.Log("Don't find name is " + name);
        }
    }

    public static void PlayByTime(string name, float waitTime = 1.2f)
    {
        if (dict.ContainsKey(name))
        {
            dict[name].PlayAnimByTime(waitTime);
        }
        else
        {
            Debug.Log("Don't find name is " + name);
        }
    }

    //=================================================================================================
    // 测试用
    //=================================================================================================
    public void KMDebug()
    {
        Debug.Log(" ---------KMDebug----------", this.gameObject);
    }

    public void KMEditor()
    {
        Debug.Log(" ---------KMEditor----------", this.gameObject);
    }
}
