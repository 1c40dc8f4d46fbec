/*
 * Updates the level header texts and the boss-fight controls. RefreshLevelInfo sends level and
 * stage updates to their text fields, and RefreshBtnFightBoss sets which buttons and info text
 * show for the current battle flow. The two button handlers call into the enemy manager first and
 * then raise static click events for other listeners.
 */
using UnityEngine;
using UnityEngine.UI;

public class UILevelInfo : MonoBehaviour
{
    [SerializeField] Text textLevel;
    [SerializeField] Text textLevelPrev;
    [SerializeField] Text textLevelNext;
    [SerializeField] Text textStage;

    [SerializeField] Text textLevel2;

    [SerializeField] Button btnFightBoss;
    [SerializeField] GameObject goTextInfo; // 当前关卡信息
    [SerializeField] Button btnExitBoss;

    /// <summary>
    /// These events are static, so subscribers hear clicks from any instance. They are null-checked
    /// before being raised.
    /// </summary>
    public static DelOnClick eventOnClickExit,eventOnClickFight;

    public delegate void DelOnClick();

    #region unity
    void Start ()
    {
    }
    #endregion

    /// <summary>
    /// 根据事件类型刷新关卡文字
    /// </summary>
    public void RefreshLevelInfo(E_LevelData e, int value)
    {
        switch (e)
        {
            case E_LevelData.CurLevel:
                {
                    RefreshLevel(value);
                }
                break;
            case E_LevelData.LevelStage:
                {
                    RefreshStage(value);
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 刷新当前所在关卡
    /// </summary>
    void RefreshLevel(int level)
    {
        string s = "";

        if (textLevel)
        {
            s= level + "";
            textLevel.text = s;
        }

        if (textLevelPrev)
        {
            // The previous-level label is blank at level 1 or below; for example, level 1 gives
            // levelPrev 0 and an empty text.
            int levelPrev = level - 1;

            if (levelPrev>0)
            {
                s = levelPrev + "";
                textLevelPrev.text = s;
            }
            else
            {
                textLevelPrev.text = string.Empty;
            }
        }

        if (textLevelNext)
        {
            s = (level + 1)+"";
            textLevelNext.text = s;
        }

        if(textLevel2)
        {
            s = level + "";
            textLevel2.text = s;
        }
    }

    /// <summary>
    /// 刷新当前关卡的阶段
    /// </summary>
    void RefreshStage(int stage)
    {
        if (textStage)
        {
            // Stage is zero-based and clamped to the count. With 5 stages, stage 0 shows 1/5 and
            // stage 7 shows 5/5.
            if(stage+1>LevelData.StageCount())
            {
                stage = LevelData.StageCount() - 1;
            }

            textStage.text = (stage+1) + "/" + LevelData.StageCount();
        }
    }

    /// <summary>
    /// 里程碑状态 刷新战斗BOSS按钮
    /// </summary>
    public void RefreshBtnFightBoss(BattleFlowType tp)
    {
        // The fight button shows only in NormalRepeatStage. The exit button follows whether a boss
        // flow is active, whatever tp is. The info object is shown only for NormalStage, because
        // isShowText is false there and the object takes its negation; every other type hides it.
        bool isFightBossState = false;
        bool isBossFlow = BattleFlow.IsBossFlow();

        bool isShowText = true;
        switch (tp)
        {
            case BattleFlowType.NormalRepeatStage:
                {
                    isFightBossState = true;
                }
                break;
            case BattleFlowType.NormalStage:
                {
                    isShowText = false;
                }
                break;
        }

        if (btnFightBoss)
        {
            btnFightBoss.gameObject.SetActive(isFightBossState);
        }

        if (btnExitBoss)
        {
            btnExitBoss.gameObject.SetActive(isBossFlow);
        }

        if (goTextInfo)
        {
            goTextInfo.SetActive(!isShowText);
        }
    }

    public void BtnFightBoss()
    {
        // The manager starts the boss fight before listeners are notified.
        EnemyManager.instance.FightBoss();

        if (eventOnClickFight != null)
        {
            eventOnClickFight();
        }
    }

    public void BtnExitBoss()
    {
        EnemyManager.instance.ExitBoss();

        // Of the two handlers, only the exit path plays the button sound.
        BtnSound.PlayBtnClick();

        if (eventOnClickExit != null)
        {
            eventOnClickExit();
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
