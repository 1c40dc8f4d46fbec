/*
 * Plays and stops a serialized Animation in step with the static start and finish events of
 * UIDanceBackGroundCtrl.
 */
using UnityEngine;
public class UIDanceAutoAnim : MonoBehaviour
{
    [SerializeField]
    Animation anim;
	// Use this for initialization
	void Start () {
        // The handlers are added to static events in Start and removed in OnDestroy, so a
        // destroyed object is not left registered. Both handlers do nothing when no Animation is
        // assigned.
        UIDanceBackGroundCtrl.eventOnPlayStart += OnPlay;
        UIDanceBackGroundCtrl.eventOnPlayFinish += OnPlayFinished;
	}

    void OnDestroy()
    {
        UIDanceBackGroundCtrl.eventOnPlayStart -= OnPlay;
        UIDanceBackGroundCtrl.eventOnPlayFinish -= OnPlayFinished;
    }

    public void OnPlay()
    {
        if (anim)
        {
            anim.Play();
        }
    }

    public void OnPlayFinished()
    {
        if (anim)
        {
            anim.Stop();
        }
    }
	
	// Update is called once per frame
	void Update () {
	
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
