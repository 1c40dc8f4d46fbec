/*
 * Shows two PVP leaderboards: one for the special stage 0 and one for the player's current stage,
 * chosen by the stored stage value. Refresh decides which tab to show and asks PVPRankManager for
 * data only when the relevant local value has changed. The results arrive later through the
 * manager's static events and fill 50 reusable rows. The pre fields cache the values used for the
 * last request.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using ZenveRix;
using LeanCloud;
using UnityEngine.UI;

public class UIPVPRankPanel : MonoBehaviour
{
    [SerializeField]
    UIPvpRankPlayerItem prbItemSpc;
    [SerializeField]
    GameObject parentSpc;
    [SerializeField]
    UIPvpRankPlayerItem prbItemCur;
    [SerializeField]
    GameObject parentCur;
    [SerializeField]
    GameObject goSelectCur;
    [SerializeField]
    Text txtSelectCur;
    [SerializeField]
    Text txtSelectCur02;
    [SerializeField]
    GameObject goSelectSpc;
    [SerializeField]
    GameObject goCur;
    [SerializeField]
    GameObject goSpc;

    [SerializeField]
    GameObject goToggle;
    [SerializeField]
    GameObject goOnlySpc;

    List<UIPvpRankPlayerItem> listItemSpc = new List<UIPvpRankPlayerItem>();
    List<UIPvpRankPlayerItem> listItemCur = new List<UIPvpRankPlayerItem>();

    /// <summary>
    /// Set in Start so that the first OnEnable, which Unity runs before Start, does not refresh a
    /// second time.
    /// </summary>
    bool isInit = false;
    /// <summary>
    /// These start at -1, so the first comparison differs for any non-negative stage, flower or
    /// score value and the first Refresh sends a request.
    /// </summary>
    int preStep = -1;
    int preFlower = -1;
    int preScore = -1;

    [SerializeField]
    GameObject goNobody;
    void Start()
    {
        PVPRankManager.eventOnShowRankSpc += RefreshShowSpcRank;
        PVPRankManager.eventOnShowRankCur += RefreshShowCurRank;

        isInit = true;
        Refresh();
    }

    void OnDestroy()
    {
        PVPRankManager.eventOnShowRankSpc -= RefreshShowSpcRank;
        PVPRankManager.eventOnShowRankCur -= RefreshShowCurRank;
    }

    void OnEnable()
    {
        if (isInit)
        {
            Refresh();
        }
    }

    void Refresh()
    {
        int curStep = LocalString<PVPData, ED_PvpData>.instance.Stage;
        // Stage 0 has only the special board, so the toggle is hidden and that board is shown
        // directly. Any other stage shows the toggle and loads the current-stage board.
        bool isSpc = curStep == 0;
        goToggle.SetActive(!isSpc);
        goOnlySpc.SetActive(isSpc);
        if (isSpc)
        {
            BtnSpc();
        }
        else
        {
            string str = StaticJson<StaticVersusRank>.Instance().GetStageName(curStep);
            txtSelectCur.text = str;
            txtSelectCur02.text = str;

            int flower = LocalString<PVPData, ED_PvpData>.instance.Flower;
            // A new request is sent only when the flower count or stage differs from the last
            // request. For example, reopening the panel with the same stage and flowers shows the
            // old rows without a new call.
            if (preFlower != flower || preStep != curStep)
            {
                preFlower = flower;
                preStep = curStep;
                Singleton<PVPRankManager>.instance.GetCurStepRank();
            }
        }
    }

    void RefreshSpc()
    {
        // The special board uses the same caching, keyed on the stored score.
        int score = LocalString<PVPData, ED_PvpData>.instance.GetInt(ED_PvpData.Score);
        if (preScore != score)
        {
            preScore = score;
            Singleton<PVPRankManager>.instance.GetRank();
        }
    }

    void RefreshShowSpcRank(List<AVObject> objs)
    {
        goNobody.SetActive(false);
        // Always fills 50 rows. Positions beyond the returned list get their number, a placeholder
        // name and the score "0".
        for (int i = 0; i < 50; i++)
        {
            UIPvpRankPlayerItem item = GetItemSpc(i);
            item.gameObject.SetActive(true);

            if (i < objs.Count)
            {
                item.Refresh((i + 1).ToString(), objs[i]["name"].ToString(), objs[i]["score"].ToString());
            }
            else
            {
                item.Refresh((i + 1).ToString(), "名次待定", "0");
            }
        }
    }

    void RefreshShowCurRank(List<AVObject> objs)
    {
        if (objs.Count > 1)
        {
            objs.Sort(SortByStep);
        }

        for (int i = 0; i < 50; i++)
        {
            UIPvpRankPlayerItem item = GetItemCur(i);
            item.gameObject.SetActive(true);
            if (i < objs.Count)
            {
                // RefreshByStep shows the flower count with a "*" prefix in place of a score.
                item.RefreshByStep((i + 1).ToString(), objs[i]["name"].ToString(), objs[i]["flower"].ToString());
            }
            else
            {
                item.Refresh((i + 1).ToString(), "名次待定", "0");
            }
        }
    }

	/// <summary>
	/// Orders by flower count, highest first. For example, flowers 5 against 3 returns -1, so 5
	/// leads. On a tie, the record with the earlier UpdatedAt comes first. When either date is
	/// missing, it returns -1.
	/// </summary>
	static int SortByStep(AVObject a1, AVObject a2)
	{
        if (a1 == a2)
        {
            return 0;
        }
        int s1 = a1.Get<int>("flower");
        int s2 = a2.Get<int>("flower");
        if (s1 != s2)
        {
            if (s1 > s2)
            {
                return -1;
            }
            else
            {
                return 1;
            }
        }
        else
        {
            DateTime? ut1 = a1.UpdatedAt;
            DateTime? ut2 = a2.UpdatedAt;
            if (ut1 != null && ut2 != null)
            {
                if (ut1 > ut2)
                {
                    return 1;
                }
                else
                {
                    return -1;
                }
            }
            else
            {
                return -1;
            }
        }
	}

    /// <summary>
    /// Returns the cached row at index, creating rows from the prefab until the list is long
    /// enough. The loops ask for indices in order, so each call adds at most one row.
    /// </summary>
    UIPvpRankPlayerItem GetItemSpc(int index)
    {
        if (index < listItemSpc.Count)
        {
            return listItemSpc[index];
        }

        UIPvpRankPlayerItem item = KMTools.AddChild<UIPvpRankPlayerItem>(parentSpc, prbItemSpc, true, false);
        listItemSpc.Add(item);

        return GetItemSpc(index);
    }

    UIPvpRankPlayerItem GetItemCur(int index)
    {
        if (index < listItemCur.Count)
        {
            return listItemCur[index];
        }

        UIPvpRankPlayerItem item = KMTools.AddChild<UIPvpRankPlayerItem>(parentCur, prbItemCur, true, false);
        listItemCur.Add(item);

        return GetItemCur(index);
    }

    /// <summary>
    /// Switches to the special tab and requests its data if the score has changed.
    /// </summary>
    public void BtnSpc()
    {
        goSelectCur.SetActive(false);
        goSelectSpc.SetActive(true);
        goSpc.SetActive(true);
        goCur.SetActive(false);

        RefreshSpc();
    }

    /// <summary>
    /// Only switches visibility. The current-stage data was already requested in Refresh.
    /// </summary>
    public void BtnCur()
    {
        goSelectCur.SetActive(true);
        goSelectSpc.SetActive(false);
        goSpc.SetActive(false);
        goCur.SetActive(true);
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
