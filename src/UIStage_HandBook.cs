/*
 * Shows the music info panel for the DancerHandBook flow. Show fills in the track name, difficulty
 * labels and icons from the rhythm controller's current music. The CD icon spins on each
 * music-play event, and a finished popup appears when that flow ends. The player leaves either
 * through the popup, which waits UIPopWindow.Duration before exiting the flow, or directly through
 * BtnExit. Refresh, RefreshBossTime and ShowEnd do nothing for this panel.
 */
using ZenveRix;
using UnityEngine;
using UnityEngine.UI;

/*  参考关卡二
 *  训练家的处理
 */
public class UIStage_HandBook : MonoBehaviour, IStageInfo
{
    [SerializeField]
    GameObject[] gosDiffLabel;

    [SerializeField]
    Image imgMusinDiff;

    [SerializeField]
    Image imgMusicCd;

    /// <summary>
    /// The CD's turning speed in degrees per second. The sign in OnMusicPlay reverses its
    /// direction.
    /// </summary>
    [SerializeField]
    float cdSpeed = 60f;

    [SerializeField]
    Text txtMusicName;

    [SerializeField]
    GameObject goFinished;

    [SerializeField]
    Transform transCd;

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void BtnHide()
    {
        UIPopWindow.Hide(goFinished);

        // Delays the exit by the popup duration so the popup can finish hiding before the flow
        // ends.
        Invoke("ExitFlow", UIPopWindow.Duration);
    }

    void ExitFlow()
    {
        BattleFlow.ExitCurrentFlow();

        UIPopupCtrl.instance.ShowRolePanel();
    }

    public void Refresh(EnemyBase fb)
    {

    }

    public void RefreshBossTime(float time, float max)
    {

    }

    public void Show(EnemyBase fb)
    {
        gameObject.SetActive(true);

        ModelMusic mm = RhythmFlowCtrl.instance.modelMusic;

        if (txtMusicName)
        {
            txtMusicName.text = mm.Info;
        }

        // Lights one label per difficulty level; for example, Diff 3 activates labels 0 to 2.
        for (int i = 0; i < gosDiffLabel.Length; i++)
        {
            gosDiffLabel[i].SetActive(mm.Diff > i);
        }

        if (imgMusinDiff)
        {
            imgMusinDiff.sprite = SpriteRes.GetMusicDiss(mm.Diff);
            imgMusinDiff.SetNativeSize();
        }

        if (imgMusicCd)
        {
            imgMusicCd.sprite = SpriteRes.GetMusicCdIcon(mm.CdRes);
        }
    }

    public void ShowEnd(bool isWin)
    {

    }

    void OnMusicPlay(int sam)
    {
        if (gameObject.activeSelf && transCd)
        {
            // Each music-play event turns the CD by cdSpeed times the frame's delta time.
            transCd.Rotate(Vector3.forward, -cdSpeed * Time.deltaTime);
        }
    }

    #region MonoBehaviour

    void Start()
    {
        RhythmManager.eventOnMusicPlay += OnMusicPlay;

        BattleFlow.eventOnFlowFinish += OnFinish;
    }

    void OnDestroy()
    {
        RhythmManager.eventOnMusicPlay -= OnMusicPlay;

        BattleFlow.eventOnFlowFinish -= OnFinish;
    }

    private void OnFinish(BattleFlowType tp)
    {
        // The finish event fires for every flow type, so only the DancerHandBook flow opens the
        // popup.
        if(tp== BattleFlowType.DancerHandBook)
        {
            UIPopWindow.Show(goFinished);
        }
    }

    public void BtnExit()
    {
        // The rhythm manager is disposed and the role panel shown before the flow exits. BtnHide's
        // delayed path exits the flow first and shows the role panel after.
        RhythmManager.instance.Dispose();

        UIPopupCtrl.instance.ShowRolePanel();

        BattleFlow.ExitCurrentFlow();
    }
    #endregion
}
