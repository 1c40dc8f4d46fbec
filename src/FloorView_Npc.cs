/*
 * Manages the resident NPCs of one floor. While the floor has no case, it spawns NPCs from
 * FloorNpcCtrl's pool at free slots, ticks their idle behaviour each frame and returns them to the
 * pool. When the floor model reports a case, it replaces them with a fixed crisis group.
 * RefreshCrisis must be called every frame from outside to keep hasCase in sync, since Update only
 * runs the normal branch. The curFloor setter builds XList, the slot columns GetPos picks from,
 * and NpcPosRecord tracks which columns are taken; waitAddCount counts pending spawns and re-rolls
 * the spawn timer when it changes.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class FloorView_Npc : MonoBehaviour {
    /// <summary>
    /// Keeps two parallel lists, so the NPC at index i in curList stands at curPosX[i]; every
    /// method changes both lists together to keep those indexes aligned.
    /// </summary>
    public class NpcPosRecord
    {
        public List<Npc_AnimCtrl> curList = new List<Npc_AnimCtrl>();
        public List<float> curPosX = new List<float>();

        public void Clear()
        {
            curList.Clear();
            curPosX.Clear();
        }
        public void Add(Npc_AnimCtrl npc, float x)
        {
            curList.Add(npc);
            curPosX.Add(x);
        }
        public void Remove(Npc_AnimCtrl npc)
        {
            // The same index is removed from both lists, which is why Add appends to both.
            int index = curList.IndexOf(npc);
            curList.RemoveAt(index);
            curPosX.RemoveAt(index);
        }
        public bool Contains(Npc_AnimCtrl npc)
        {
            return curList.Contains(npc);
        }
    }
    /// <summary>
    /// Six candidate columns in floor-local X, spaced 0.7 apart; the curFloor setter drops the two
    /// nearest the role for each floor.
    /// </summary>
    static float[] XPos = new float[] { -1.75f, -1.05f, -0.35f, 0.35f, 1.05f, 1.75f };
    static float[] YPos = new float[] { 0.90f, 1.05f };
    static List<float> mPos;
    private FloorView_Normal mFloor;
    /// <summary>
    /// Float settings truncated to int; ReInit adds one to MaxCount because the int overload of
    /// Random.Range excludes its upper bound.
    /// </summary>
    private static int MinCount { get { return (int)GlobalParms.GetFloat("npcRefreshMinCount"); } }
    private static int MaxCount { get { return (int)GlobalParms.GetFloat("npcRefreshMaxCount"); } }
    //居民类
    #region -NPC
    [SerializeField]
    [ZenveRix.DisableEdit]
    private float addTimeParam;
    [SerializeField]
    [ZenveRix.DisableEdit]
    private int mAddCount;
    /// <summary>
    /// Mirrors curFloor.model.HasCase() as of the last RefreshCrisis call, and selects whether
    /// Update runs normal NPC behaviour.
    /// </summary>
    bool hasCase = false;
    public NpcPosRecord curList = new NpcPosRecord();
    List<float> XList = new List<float>();
    /// <summary>
    /// Holds crisis NPCs from cases 2 and 4; in case 4 the one picked to show the Loss expression
    /// is taken back out. Cleared when the case ends.
    /// </summary>
    internal List<Npc_AnimCtrl> crisisNpcList = new List<Npc_AnimCtrl>();
    #endregion

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // While a case is active nothing is spawned and NPC states are not ticked, so the crisis
        // NPCs keep their posed animations.
        if (!hasCase)
        {
            if (waitAddCount > 0)
            {
                addTimeParam -= Time.deltaTime;
                // When the timer runs out, decrementing waitAddCount re-rolls the timer if spawns
                // remain; at zero the timer stays negative until the next increase from zero
                // re-arms it.
                if (addTimeParam < 0)
                {
                    --waitAddCount;
                    CreateNpcToDoor();
                }
            }

            //NPC随机时间状态
            List<Npc_AnimCtrl> npcList = curList.curList;
            for (int i = 0; i < npcList.Count; ++i)
            {
                npcList[i].UpdateNormalState();
            }
        }
        else
        {

        }
    }


    public void ReInit()
    {
        // Example: with min 2 and max 4 the count is 2, 3 or 4; going from zero to non-zero also
        // starts the spawn timer.
        waitAddCount = UnityEngine.Random.Range(MinCount, MaxCount + 1);
    }
    private Npc_AnimCtrl CreateNpcToDoor()
    {
        Npc_AnimCtrl npc = FloorNpcCtrl.instance.GetNPC();
        Vector3 pos = GetPos();
        // The NPC walks in from the door, but its slot is recorded now with the target X, so later
        // GetPos calls already treat that column as taken.
        npc.InitToDoor(curFloor, pos);
        curList.Add(npc, pos.x);
        return npc;
    }

    private Npc_AnimCtrl CreateNpcToCrisis(Vector3 pos)
    {
        Npc_AnimCtrl npc = FloorNpcCtrl.instance.GetNPC();
        // Vector3.zero means no fixed position, so a free slot is chosen instead.
        if (pos == Vector3.zero)
        {
            pos = GetPos();
        }
        npc.InitToPos(curFloor, pos);
        curList.Add(npc, pos.x);
        return npc;
    }

    /// <summary>
    /// 放在FloorView的update里，每帧执行判断是否出现危机
    /// </summary>
    public void RefreshCrisis()
    {
        // Only a change of the bool is acted on; switching from one case index to another while a
        // case stays active rebuilds nothing.
        if (hasCase != curFloor.model.HasCase())
        {
            hasCase = curFloor.model.HasCase();
            // All current NPCs go back to the pool before the crisis group or the normal cycle
            // starts, so the two sets never mix.
            Clear();
            if (hasCase)
            {
                int curCaseIndex = curFloor.model.curCaseIndex;
                Npc_AnimCtrl npc = null;
                switch (curCaseIndex)
                {
                    case 1:
                        for (int i = 0; i < 2; i++)
                        {
                            npc = CreateNpcToCrisis(Vector3.zero);
                            npc.PlayWtf();
                            npc.PlayExpression(ExpressionNPC.Whoop);
                        }
                        break;
                    case 2:
                        for (int i = 0; i < 2; i++)
                        {
                            npc = CreateNpcToCrisis(FloorNpcCtrl.instance.GetWaterPos(i == 0));
                            // The first NPC gets GetWaterPos(true) and isLeft false; the second
                            // gets the opposite of both.
                            npc.SetDir(!(i == 0));
                            npc.PlayIdle();
                            npc.PlayExpression(ExpressionNPC.Loss);
                            crisisNpcList.Add(npc);
                        }
                        break;
                    case 3:
                        
                        break;
                    case 4:
                        for (int i = 0; i < 6; i++)
                        {
                            npc = CreateNpcToCrisis(FloorNpcCtrl.instance.GetDisputePos(i));
                            // The first three dispute positions face right (isLeft false) and the
                            // last three face left.
                            if (i < 3)
                            {
                                npc.SetDir(false);
                            }
                            else
                            {
                                npc.SetDir(true);
                            }
                            npc.PlayIdle();
                            crisisNpcList.Add(npc);
                        }
                        // One of the six is picked at random to show Loss and is removed from
                        // crisisNpcList, leaving five there; it stays in curList.
                        npc = crisisNpcList[Random.Range(0, crisisNpcList.Count)];
                        npc.PlayIdle();
                        npc.PlayExpression(ExpressionNPC.Loss);
                        crisisNpcList.Remove(npc);
                        break;
                }
            }
            else
            {
                // ReInit queues a fresh batch of spawns onto the floor that Clear has just
                // emptied.
                ReInit();
                crisisNpcList.Clear();
            }
        }

    }

    public void Clear()
    {
        // Iterates a copy, so the loop does not depend on curList staying unchanged while NPCs are
        // handed to the pool. Unlike AddToGc, this leaves waitAddCount as it is.
        List<Npc_AnimCtrl> npcList = new List<Npc_AnimCtrl>();
        List<Npc_AnimCtrl> npcList0 = curList.curList;
        for (int i = 0; i < npcList0.Count; i++)
        {
            npcList.Add(npcList0[i]);
        }
        for (int i = 0; i < npcList.Count; ++i)
        {
            FloorNpcCtrl.instance.AddToGc(npcList[i]);
        }
        curList.Clear();
    }
    private Vector3 GetPos()
    {
        // Collects the XList columns that no recorded NPC uses; Y is picked from the two rows
        // independently. Example: XList {-1.75, -1.05, 1.05, 1.75} with -1.05 taken leaves three
        // candidates.
        List<float> validPos = new List<float>();
        List<float> usePos = curList.curPosX;
        for (int i = 0; i < XList.Count; i++)
        {
            if (!usePos.Contains(XList[i]))
            {
                validPos.Add(XList[i]);
            }
        }
        float posY = YPos[Random.Range(0, YPos.Length)];
        float posX = 0;
        if (validPos.Count > 0)
        {
            posX = validPos[Random.Range(0, validPos.Count)];
        }
        else
        {
            // With every column taken, an occupied one is reused so two NPCs share an X, and the
            // count is logged.
            posX = usePos[Random.Range(0, usePos.Count)];
            Debug.Log("位置点取值错误" + usePos.Count, gameObject);
        }

        return new Vector3(posX, posY, 0);
    }
    public void AddToGc(Npc_AnimCtrl npc)
    {
        // Removing the NPC from the record frees its column for GetPos; the increment below
        // schedules a replacement NPC.
        if (curList.Contains(npc))
        {
            curList.Remove(npc);
        }
        else
        {
            Debug.Log("不包括这个NPC，但是移除了", npc);
        }
        FloorNpcCtrl.instance.AddToGc(npc);
        waitAddCount++;
    }

    public void Reborn()
    {
        Clear();
    }

    #region -KM Api-
    public static List<float> listPosX
    {
        get
        {
            // Built once from XPos and shared by all floors; every caller reads this same list
            // instance.
            if (mPos == null)
            {
                mPos = new List<float>();
                for (int i = 0; i < XPos.Length; i++)
                {
                    mPos.Add(XPos[i]);
                }
            }
            return mPos;
        }
    }
    public FloorView_Normal curFloor
    {
        get
        {
            // The lazy lookup only fills mFloor; XList is built only through the setter.
            if (mFloor == null)
            {
                mFloor = GetComponent<FloorView_Normal>();
            }
            return mFloor;
        }
        set
        {
            mFloor = value;
            if (mFloor != null)
            {
                // Rebuilds XList from all columns and removes the two closest to the role's local
                // X. Example: roleX 0.1 removes 0.35 (distance 0.25), then -0.35 (0.45), leaving
                // -1.75, -1.05, 1.05 and 1.75. On a tie the earlier column is the one removed,
                // because only a strictly smaller distance replaces it.
                XList.Clear();
                for (int i = 0; i < listPosX.Count; i++)
                {
                    XList.Add(listPosX[i]);
                }
                float roleX = value.RoleLocalPos.x;
                float removeX = XList[0];
                for (int i = 1; i < XList.Count; i++)
                {
                    // XList is still an exact copy of listPosX here, so listPosX[i] holds the same
                    // value as XList[i].
                    if (Mathf.Abs(removeX - roleX) > Mathf.Abs(listPosX[i] - roleX))
                    {
                        removeX = XList[i];
                    }
                }
                XList.Remove(removeX);

                removeX = XList[0];
                for (int i = 1; i < XList.Count; i++)
                {
                    if (Mathf.Abs(removeX - roleX) > Mathf.Abs(XList[i] - roleX))
                    {
                        removeX = XList[i];
                    }
                }
                XList.Remove(removeX);
            }
        }
    }
    private int waitAddCount
    {
        get { return mAddCount; }
        set
        {
            // The spawn timer is re-rolled when the count rises from zero or falls to a non-zero
            // value; a rise from non-zero, as in AddToGc, keeps the running timer. Example: 0→2
            // and 3→2 re-roll, while 2→3 and 1→0 do not.
            if ((mAddCount == 0 && value != 0) || (value != 0 && value < mAddCount))
            {
                addTimeParam = Random.Range(GlobalParms.GetFloat("npcRefreshMinTime"),
                    GlobalParms.GetFloat("npcRefreshMaxTime"));
            }
            mAddCount = value;
        }
    }
    #region -方法开放-
    public void KMDebug()
    {
        Debug.Log(" ---------KMDebug----------", this.gameObject);
    }
    public void KMEditor()
    {
        Debug.Log(" ---------KMEditor----------", this.gameObject);
    }
    #endregion -方法开放-
    #endregion
}
