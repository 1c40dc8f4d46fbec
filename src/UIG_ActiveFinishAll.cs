/*
 * Shows the assigned object only once the whole guide is finished, and hides it until then. Start
 * checks once and, if the guide is not finished, checks again after each base guide step,
 * unsubscribing as soon as the check passes.
 */
using UnityEngine;

public class UIG_ActiveFinishAll : MonoBehaviour
{
    [SerializeField]
    GameObject go;

    // Use this for initialization
    void Start()
    {
        if (!Check())
        {
            GuideManager.eventOnBaseStep += OnStep;
        }
    }

    void OnStep(ED_Guide e) {
        if (Check())
        {
            GuideManager.eventOnBaseStep -= OnStep;
        }
    }

    /// <summary>
    /// Sets go's active state to match IsFinishAll and returns that result; a missing go is
    /// skipped, but the result is still returned.
    /// </summary>
    bool Check()
    {
        if (ZenveRix.LocalInt<GuideData, ED_Guide>.instance.IsFinishAll())
        {
            if(go)
                go.SetActive(true);
            return true;
        }
        if (go)
            go.SetActive(false);
        return false;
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
