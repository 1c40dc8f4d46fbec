/*
 * Base class for the timed challenge panels. It implements the stage-info calls with a countdown
 * text, a time slider and win/lose markers, and leaves Refresh empty for subclasses. Show
 * activates the panel, hides both markers and then calls Refresh, so an overriding Refresh also
 * runs as part of Show.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 美食家、训练家  等等挑战 关卡相关的UI父类
/// </summary>
public class UIStage_Boss : MonoBehaviour, IStageInfo
{
    [SerializeField] protected Text textBossTime;
    [SerializeField] protected Slider slider;
    [SerializeField] protected UIEf_Slider efSld;

    [SerializeField] protected Slider sldBossTime;

    [SerializeField]
    protected GameObject goWin;
    [SerializeField]
    protected GameObject goLose;

    /// <summary>
    /// The remaining share of time; for example, 15 of 30 seconds gives 0.5.
    /// </summary>
    protected float bossTimeRate;

    // Use this for initialization
    void Start()
    {

    }

    #region IStageInfo
    //刷新当前阶段
    public virtual void Refresh(EnemyBase fb)
    {

    }

    //刷新小怪进度条
    public virtual void RefreshBossTime(float time, float max)
    {
        if (textBossTime)
        {
            // Zero time blanks the label. Other values are rounded up and padded to two digits:
            // 4.2 shows 00:05 and 12 shows 00:12, while 100 or more shows three digits after
            // "00:".
            if (time == 0f)
            {
                textBossTime.text = string.Empty;
            }
            else
            {
                int z = Mathf.CeilToInt(time);
                string s = z > 9 ? z.ToString() : "0" + z;
                textBossTime.text = "00:" + s;
            }
        }

        bossTimeRate = time / max;
        if (sldBossTime)
        {
            sldBossTime.value = bossTimeRate;
        }
    }

    public virtual void Show(EnemyBase fb)
    {
        gameObject.SetActive(true);

        if (goWin)
        {
            goWin.SetActive(false);
        }

        if (goLose)
        {
            goLose.SetActive(false);
        }
        Refresh(fb);
    }

    public virtual void ShowEnd(bool isWin)
    {
        // Only the matching marker is turned on; Show turned both off.
        GameObject go = isWin ? goWin : goLose;

        if (go)
        {
            go.SetActive(true);
        }
    }

    public virtual void Hide()
    {
        gameObject.SetActive(false);
    }

    #endregion

    void Update()
    {

    }
}
