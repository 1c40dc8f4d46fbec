/*
 * Builds the reward tip list once in Start, adding one UIVersusRankItem under goParent for each
 * rank in the static rank table and keeping them in items.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using UnityEngine;

public class UIPVPAwardTipPanel : MonoBehaviour
{
    [SerializeField]
    UIVersusRankItem prbItem;
    [SerializeField]
    GameObject goParent;

    List<UIVersusRankItem> items = new List<UIVersusRankItem>();
    void Start()
    {
        List<ModelVersusRank> ranks = StaticJson<StaticVersusRank>.Instance().listModel;
        // Starts at index 1, so the first entry of the rank list gets no item.
        for (int i = 1; i < ranks.Count; i++)
        {
            UIVersusRankItem item = KMTools.AddChild<UIVersusRankItem>(goParent, prbItem, true, false);
            item.Refresh(ranks[i]);
            items.Add(item);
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
