/*
 * Fills a leaderboard row's rank, name and value texts through KMUITools.SetText. RefreshByStep
 * differs only by prefixing the value with "*" to show a flower count.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPvpRankPlayerItem : MonoBehaviour
{
    [SerializeField]
    Text txtRank;
    [SerializeField]
    Text txtName;
    [SerializeField]
    Text txtScore;
    void Start()
    {
    }

    /// <summary>
    /// The rank panel uses this for filled rows and for placeholder rows.
    /// </summary>
    public void Refresh(string rank, string name, string score)
    {
        KMUITools.SetText(txtRank, rank);
        KMUITools.SetText(txtName, name);
        KMUITools.SetText(txtScore, score);
    }

    public void RefreshByStep(string rank, string name, string flower)
    {
        KMUITools.SetText(txtRank, rank);
        KMUITools.SetText(txtName, name);
        KMUITools.SetText(txtScore, "*" + flower);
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
