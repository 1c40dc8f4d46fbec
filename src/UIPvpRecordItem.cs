/*
 * Displays one stored PVP battle record: both names, either the score changes or flower icons, the
 * roles and dance actions each side used, and how long ago the battle happened. Init receives the
 * record and builds child items from prefabs held by the panel singleton. RefreshTime runs again
 * each time the row is enabled.
 */
using System;
using ZenveRix;
using UnityEngine;
using UnityEngine.UI;
public class UIPvpRecordItem : MonoBehaviour
{
    [SerializeField]
    Text txtTime;
    [SerializeField]
    Text txtPlayerName;
    [SerializeField]
    Text txtEnemyName;

    [SerializeField]
    GameObject goFlower;
    [SerializeField]
    GameObject goScore;

    [SerializeField]
    GameObject goPlayerAddFlower1;
    [SerializeField]
    GameObject goPlayerAddFlower2;
    [SerializeField]
    GameObject goPlayerNavFlower;

    [SerializeField]
    GameObject goEnemyAddFlower1;
    [SerializeField]
    GameObject goEnemyAddFlower2;
    [SerializeField]
    GameObject goEnemyNavFlower;

    [SerializeField]
    Text txtPlayerScore;
    [SerializeField]
    Text txtEnemyScore;

    [SerializeField]
    GameObject parentPlayerRole;
    [SerializeField]
    GameObject parentEnemyRole;
    [SerializeField]
    GameObject parentPlayerAction;
    [SerializeField]
    GameObject parentEnemyAction;

    public PvpRecordItem item
    {
        get;
        private set;
    }

    /// <summary>
    /// Reads UIPvpRecordPanel.instance, which must be set before Init runs. The panel sets it in
    /// Awake.
    /// </summary>
    static UIPvpRecordPanel ctrl
    {
        get
        {
            return UIPvpRecordPanel.instance;
        }
    }

    public void Init(PvpRecordItem item)
    {
        this.item = item;
        if (txtPlayerName)
        {
            // The player's name comes from local PVP data, not from the record.
            txtPlayerName.text = LocalString<PVPData, ED_PvpData>.instance.GetData(ED_PvpData.PVPName);
        }

        if (txtEnemyName)
        {
            txtEnemyName.text = item.EnemyName;
        }

		// A non-zero player score change selects the score view. Otherwise the flower view is
		// shown, even when both flower changes are zero.
		if (item.PlayerScoreChange != 0) {
            goFlower.SetActive(false);
            goScore.SetActive(true);

            if (txtPlayerScore)
            {
                txtPlayerScore.text = item.PlayerScoreChange + string.Empty;
            }

            if (txtEnemyScore)
            {
                txtEnemyScore.text = item.EnemyScoreChange + string.Empty;
            }
		} else {
            goFlower.SetActive(true);
            goScore.SetActive(false);

            int score = item.PlayerFlowerChange;
            // The icons follow the change value: 2 or more shows both add icons, 1 shows the
            // first, 0 shows none, and any negative value shows only the Nav icon.
            goPlayerAddFlower1.SetActive(score > 0);
            goPlayerAddFlower2.SetActive(score > 1);
            goPlayerNavFlower.SetActive(score < 0);

            score = item.EnemyFlowerChange;
            goEnemyAddFlower1.SetActive(score > 0);
            goEnemyAddFlower2.SetActive(score > 1);
            goEnemyNavFlower.SetActive(score < 0);
		}

        // Null entries are skipped, so there can be fewer icons than list entries.
        for (int i = 0; i < item.RolesPlayer.Count; i++)
        {
            ModelRole m = item.RolesPlayer[i];
            if (m != null)
            {
                UIRoleItem rItem = KMTools.AddChild<UIRoleItem>(parentPlayerRole, ctrl.prbRoleItem, true, false);
                rItem.gameObject.SetActive(true);
                rItem.ShowForUnlockBuild(m);
            }
        }

        for (int i = 0; i < item.ActionsPlayer.Count; i++)
        {
            ModelRoleDance m = item.ActionsPlayer[i];
            if (m != null)
            {
                UIRoleActionItem aItem = KMTools.AddChild<UIRoleActionItem>(parentPlayerAction, ctrl.prbActionItem, true, false);
                aItem.gameObject.SetActive(true);
                aItem.Refresh(m);
            }
        }

        for (int i = 0; i < item.RolesEnemy.Count; i++)
        {
            ModelRole m = item.RolesEnemy[i];
            if (m != null)
            {
                UIRoleItem rItem = KMTools.AddChild<UIRoleItem>(parentEnemyRole, ctrl.prbRoleItem, true, false);
                rItem.gameObject.SetActive(true);
                rItem.ShowForUnlockBuild(m);
            }
        }

        for (int i = 0; i < item.ActionsEnemy.Count; i++)
        {
            ModelRoleDance m = item.ActionsEnemy[i];
            if (m != null)
            {
                UIRoleActionItem aItem = KMTools.AddChild<UIRoleActionItem>(parentEnemyAction, ctrl.prbActionItem, true, false);
                aItem.gameObject.SetActive(true);
                aItem.Refresh(m);
            }
        }

        RefreshTime(0);
    }

    void OnEnable()
    {
        RefreshTime(0);
    }

    /// <summary>
    /// Returns early until Init has set item. This covers the OnEnable that runs when the row is
    /// first created.
    /// </summary>
    void RefreshTime(float time)
    {
        if (item == null)
        {
            return;
        }
        // The difference comes from TimeManager.GetDiffDataTime applied to the record's stored
        // time.
        TimeSpan span = TimeManager.GetDiffDataTime(item.Time);

        string str = string.Empty;
        // Seven days or more shows a fixed text. Shorter spans join the non-zero day, hour and
        // minute parts and add a suffix; for example, 2 h 0 min gives only the hours part. Under
        // one minute gives the just-now text, because seconds are never shown.
        if (span.Days >= 7)
        {
            str = "N天前";
        }
        else
        {
            if (span.Days > 0)
            {
                str += span.Days + "天";
            }
            if (span.Hours > 0)
            {
                str += span.Hours + "小时";
            }
            if (span.Minutes > 0)
            {
                str += span.Minutes + "分钟";
            }
            if (str == string.Empty)
            {
                str = "刚刚";
            }
            else
            {
                str += "前";
            }
        }
        txtTime.text = str;
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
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
