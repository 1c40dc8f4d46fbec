/*
 * Flashes one beat marker by restarting its alpha tween; KMDebug also triggers the flash so it can
 * be tried in place.
 */
using UnityEngine;
using uTools;

public class UIRhyBeatNodeObj : MonoBehaviour
{

    [SerializeField]
    private TweenAlpha twnAlpha;

    void Start()
    {

    }

    void Update()
    {

    }

    public void OnHit()
    {
        if (twnAlpha)
        {
            // Resetting first lets a new hit restart a flash that is still playing.
            twnAlpha.ResetToBeginning();
            twnAlpha.Play(true);
        }
    }

    public void KMDebug()
    {
        Debug.Log(" ---------KMDebug----------", gameObject);
        OnHit();
    }

    public void KMEditor()
    {
        Debug.Log(" ---------KMEditor----------", gameObject);
    }
}
