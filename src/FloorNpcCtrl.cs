/*
 * Pools NPC animation controllers and exposes the marker positions they move between. GetNPC hands
 * out a pooled NPC or instantiates the prefab under this object, AddToGc returns one to the pool
 * and deactivates it, and the position getters read local positions of serialized marker
 * transforms.
 */
using UnityEngine;
using System.Collections.Generic;

public class FloorNpcCtrl : MonoBehaviour
{
    public static FloorNpcCtrl instance;

    [SerializeField]
    Npc_AnimCtrl prbNpc;

    [SerializeField]
    Transform[] npcPos;
    [SerializeField]
    Transform transStartLeft;
    [SerializeField]
    Transform transStartRight;
    [SerializeField]
    Transform transWaterLeft;
    [SerializeField]
    Transform transWaterRight;

    List<Npc_AnimCtrl> gcList = new List<Npc_AnimCtrl>();

    // Use this for initialization
    void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    void Start ()
    {
	}

    public Npc_AnimCtrl GetNPC()
    {
        if (gcList.Count > 0)
        {
            // A reused NPC is still inactive from AddToGc and nothing here re-enables it, so the
            // caller must.
            Npc_AnimCtrl npc = gcList[0];
            gcList.Remove(npc);

            return npc;
        }

        Npc_AnimCtrl add = KMTools.AddChild<Npc_AnimCtrl>(gameObject, prbNpc, false, true);
        return add;
    }

    public void AddToGc(Npc_AnimCtrl npc)
    {
        // Duplicate returns are ignored, so one NPC is never handed out twice from the pool.
        if(!gcList.Contains(npc))
        {
            gcList.Add(npc);
            npc.gameObject.SetActive(false);
        }
    }

    public Vector3 GetStartPos(bool isLeft)
    {
        if(isLeft)
        {
            // Local positions are relative to each marker's parent, so callers must use them in
            // that same space.
            return transStartLeft.localPosition;
        }
        else
        {
            return transStartRight.localPosition;
        }
    }

    public Vector3 GetDisputePos(int index)
    {
        // An index past the marker array yields Vector3.zero instead of throwing.
        if (index < npcPos.Length)
        {
            return npcPos[index].localPosition;
        }

        return Vector3.zero;
    }

    public Vector3 GetWaterPos(bool isLeft)
    {
        if (isLeft)
        {
            return transWaterLeft.localPosition;
        }
        else
        {
            return transWaterRight.localPosition;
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
