/*
 * Routes stage UI calls to whichever panel matches the current battle flow. SetLevelInfo hides the
 * old panel, picks a new one by flow type, and has the enemy manager call its Show. Refresh,
 * RefreshBossTime and ShowEnd forward to that panel and do nothing until one has been chosen.
 */
using UnityEngine;

public class UIStageInfo : MonoBehaviour
{
    [SerializeField]
    UIStage_Normal uiNormal;

    [SerializeField]
    UIStage_VS uiVS;

    [SerializeField]
    UIFood_BigFood uiBoss;

    [SerializeField]
    UIStage_Train uiTrain;

    [SerializeField]
    UIStage_HandBook uiHandBook;

    /// <summary>
    /// The active panel, held through the stage-info interface so that every panel kind shares one
    /// call path.
    /// </summary>
    IStageInfo curPanel;

    // Use this for initialization
    void Start()
    {

    }

    /// <summary>
    /// 刷新当前关卡
    /// </summary>
    public void Refresh(EnemyBase fb)
    {
        if(curPanel!=null)
        {
            curPanel.Refresh(fb);
        }
    }

    /// <summary>
    /// 刷新关卡小怪进度条
    /// </summary>
    public void RefreshBossTime(float time, float max)
    {
        if (curPanel != null)
        {
            curPanel.RefreshBossTime(time, max);
        }
    }

    public void ShowEnd(bool isWin)
    {
        if (curPanel != null)
        {
            curPanel.ShowEnd(isWin);
        }
    }

    /// <summary>
    /// 根据关卡类型 切换关卡
    /// </summary>
    public void SetLevelInfo(BattleFlowType tp)
    {
        if(curPanel!=null)
        {
            curPanel.Hide();
        }

        // NormalStage and NormalRepeatStage share the normal panel. A flow type without a case
        // leaves curPanel unchanged, so the panel just hidden is shown again below.
        switch (tp)
        {
            case BattleFlowType.NormalStage:
            case BattleFlowType.NormalRepeatStage:
                {
                    curPanel = uiNormal;
                }
                break;
            case BattleFlowType.DancerBattle:
                {
                    curPanel = uiVS;
                }
                break;
            case BattleFlowType.BossInTime:
                {
                    curPanel = uiBoss;
                }
                break;
            case BattleFlowType.DancerTrain:
                {
                    curPanel = uiTrain;
                }
                break;
            case BattleFlowType.DancerHandBook:
                {
                    curPanel = uiHandBook;
                }
                break;
        }

        if (curPanel != null)
        {
            // Show is passed as a callback, so the enemy manager supplies the enemy and decides
            // when the call happens.
            EnemyManager.instance.RefreshEnemy(curPanel.Show);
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
