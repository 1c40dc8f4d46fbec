/*
 * Counts every Koreographer event on the track named by id and passes the running count to each
 * registered Rt_Scale, which decides from it whether to pulse.
 */
using UnityEngine;
using SonicBloom.Koreo;
using System.Collections.Generic;


public class Rt_ScaleCtrl : Singleton<Rt_ScaleCtrl>
{
    [EventID]
    public string id;

    public int curCount;

    public List<Rt_Scale> scales = new List<Rt_Scale>();

    void Start()
    {
        Koreographer.Instance.RegisterForEvents(id, CallBack);
    }

    public void CallBack(KoreographyEvent e)
    {
        // The count goes up before the loop, so the first event passes 1, and nothing here resets
        // it.
        curCount++;

        for (int i = 0; i < scales.Count; i++)
        {
            scales[i].CallBack(curCount);
        }
    }

    void Update()
    {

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
