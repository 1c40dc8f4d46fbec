/*
 * Snaps go to toSize and eases it back to startSize over backTime through a KMTime callback.
 * ToEvent lerps by time/max, so with backTime 0.2, a call at time 0.1 puts the scale halfway.
 */
using UnityEngine;

public class UIRhyCenter : MonoBehaviour
{
    public GameObject go;

    public Vector3 startSize;
    public Vector3 toSize;

    Transform m_trans;

    public float backTime = 0.2f;
    void Start()
    {
        m_trans = transform;
    }


    void Update()
    {

    }

    public void Effect()
    {
        if (go)
        {
            go.transform.localScale = toSize;
            // Each Effect call registers another countdown, and the scale jumps up before it is
            // eased back.
            KMTime.AddTimeCount(backTime, ToEvent);
        }
    }

    public void ToEvent(float time, float max)
    {
        if (m_trans)
        {
            go.transform.localScale = Vector3.Lerp(toSize, startSize, time / max);
        }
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
