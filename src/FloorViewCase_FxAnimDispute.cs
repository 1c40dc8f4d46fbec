/*
 * Quarrel crisis effect: in place of the base range effects, it puts a quarrel view above each
 * crisis NPC and removes them one at a time as steps finish, with a brief face effect where each
 * one disappears.
 */
using UnityEngine;
using System.Collections.Generic;

public class FloorViewCase_FxAnimDispute : FloorViewCase_FxAnim
{
    [SerializeField]
    private CrisisQuarrelView prbView;
    [SerializeField]
    private GameObject prbFxFace;

    private List<CrisisQuarrelView> curFxList = new List<CrisisQuarrelView>();

    /// <summary>
    /// The base Init is not called, so range effects and the case 2 add-on go unused; views appear
    /// at 0.1 s, before step replays at 0.15 s and 0.2 s, so those steps have views to hide.
    /// </summary>
    public override void Init(FloorView_Normal fvn)
    {
        curFvn = fvn;
        int crisisCount = fvn.model.curCaseTapCount;
        Invoke("Create", 0.1f);

        if (crisisCount < 14)
        {
            Invoke("OnStep01", 0.15f);
        }
        if (crisisCount < 8)
        {
            Invoke("OnStep02", 0.2f);
        }
    }
    void Create()
    {
        List<Npc_AnimCtrl> crisisNpcList = curFvn.NpcCtrl.crisisNpcList;
        for (int i = 0; i < crisisNpcList.Count; i++)
        {
            Npc_AnimCtrl npc = crisisNpcList[i];
            CrisisQuarrelView qv = KMTools.AddChild<CrisisQuarrelView>(npc.gameObject, prbView, false, false);
            // An NPC to the right of its parent's origin gets the opposite facing from one on the
            // left.
            if (npc.transform.localPosition.x > 0)
            {
                qv.SetDir(true);
            }
            else
            {
                qv.SetDir(false);
            }
            qv.SetNpc(npc);
            qv.transform.localPosition = new Vector3(-1.1f, 2.96f, 0);
            qv.gameObject.SetActive(true);
            curFxList.Add(qv);
        }
    }
    public override void OnFinishStep(int step)
    {
        List<CrisisQuarrelView> list = new List<CrisisQuarrelView>();
        for (int i = 0; i < curFxList.Count; i++)
        {
            CrisisQuarrelView g = curFxList[i];
            if (g.gameObject.activeSelf)
            {
                list.Add(g);
            }
        }
        if (list.Count > 0)
        {
            CrisisQuarrelView g = list[Random.Range(0, list.Count)];
            g.gameObject.SetActive(false);
            if (prbFxFace)
            {
                GameObject c = KMTools.AddGameObj(null, prbFxFace, false, false);
                // The face effect is parented beside the hidden view, under the same NPC, and
                // lasts one second.
                c.transform.parent = g.transform.parent;
                c.transform.localPosition = new Vector3(0, 1.95f, 0);
                Destroy(c, 1);
            }
        }
        // Step 2 also runs the step 1 path, hiding two views in total; with two quarrel views,
        // step 2 hides both.
        if (step == 2)
        {
            OnFinishStep(1);
        }
    }
    protected override void OnDisable()
    {
        for (int i = 0; i < curFxList.Count; i++)
        {
            if (curFxList[i].gameObject)
            {
                Destroy(curFxList[i].gameObject);
            }
        }
        curFxList.Clear();
    }
}
