/*
 * Runs the PvP versus HUD on top of the boss-stage HUD. Show fills in the music name, difficulty
 * and cover, and stores the player's rank and flower count in preModelRank and preFlowerCount
 * before the result is known. ShowEnd records the result, fills the reward rows and sets the
 * flower animation back to that stored state. ShowFlower then animates from it to the current
 * rank. The flower animation's change event swaps the rank icons, and its finish event activates
 * the exit button and shows the PvP award if a higher stage was reached. ShowEnd must run before
 * ShowFlower and ChangeRankIcon, because they read the isWin it sets.
 */
using UnityEngine;
using UnityEngine.UI;

using ZenveRix;

public class UIStage_VS : UIStage_Boss, IStageInfo
{
    [SerializeField]
    Text txtMusicName;
    [SerializeField]
    Text textPlayerCount;
    [SerializeField]
    Text textEnemyCount;
    [SerializeField]
    Text textBossTimeForVs;
    [SerializeField]
    GameObject goVsWin;
    [SerializeField]
    GameObject goVsLose;
    [SerializeField]
    GameObject goFinished;
    [SerializeField]
    GameObject parentGold;
    [SerializeField]
    Text txtGold;
    [SerializeField]
    GameObject parentRoldGold;
    [SerializeField]
    Text txtRoleGold;
    [SerializeField]
    GameObject parentReborn;
    [SerializeField]
    Text txtReborn;
    [SerializeField]
    GameObject btnSkip;
    [SerializeField]
    UIPvpEfPlayerExp efPvpPlayerExp;
    [SerializeField]
    Image imgMusinDiff;
    [SerializeField]
    GameObject[] gosDiffLabel;
    [SerializeField]
    Image imgMusicCd;
    /// <summary>
    /// Set by PVPPlayerManager's high-stage event and consumed once in ShowExitButton.
    /// </summary>
    private bool newStage;

    [SerializeField]
    UIPvpFlowerAnimCtrl flowerAnim;

    [SerializeField]
    Image imgRankIcon;
    [SerializeField]
    Image imgStepIcon;
    [SerializeField]
    Image imgRankBg;
    [SerializeField]
    Text txtStage;
    [SerializeField]
    Text txtStageName;

    [SerializeField]
    PlayMakerFSM pmFsm;

    [SerializeField]
    GameObject goWinStreak;
    [SerializeField]
    Text txtWinStreak;

    [SerializeField]
    Animation aniChap;

    /// <summary>
    /// Rank model stored in Show. ShowFlower compares it with the current model, and ShowEnd uses
    /// its flower count.
    /// </summary>
    public static ModelVersusRank preModelRank
    {
        get; private set;
    }
    public static int preFlowerCount
    {
        get; private set;
    }
    void Start()
    {
        PVPPlayerManager.eventOnHighStage += OnHighStage;
        RhythmManager.eventOnMusicPlay += OnMusicPlay;
        flowerAnim.eventOnChange += ChangeRankIcon;
        flowerAnim.eventOnFinished += ShowExitButton;
    }
    void OnDestroy()
    {
        PVPPlayerManager.eventOnHighStage -= OnHighStage;
        RhythmManager.eventOnMusicPlay -= OnMusicPlay;
    }

    void OnHighStage(int i)
    {
        newStage = true;
    }
    public override void Refresh(EnemyBase fb)
    {
        // Beyond the null check, nothing is refreshed here and the base refresh is not called.
        if (fb == null)
        {
            return;
        }
    }
    public override void RefreshBossTime(float time, float max)
    {
        bossTimeRate = time / max;
        if (textBossTimeForVs)
        {
            if (time == 0)
            {
                textBossTimeForVs.text = string.Empty;
            }
            // Seconds are rounded up and zero-padded: 7.2 shows 00:08 and 12.5 shows 00:13.
            int se = Mathf.CeilToInt(time);
            string te = se > 9 ? se.ToString() : ("0" + se);

            textBossTimeForVs.text = "00:" + te;
        }

        if (sldBossTime)
        {
            sldBossTime.value = bossTimeRate;
        }
    }

    public override void Show(EnemyBase fb)
    {
        base.Show(fb);

        var mm = Singleton<RhythmFlowCtrl>.instance.modelMusic;
        if (txtMusicName)
        {
            txtMusicName.text = mm.Info;
        }

        // The versus timer text is used instead of the base boss timer text.
        textBossTimeForVs.enabled = true;
        if (textBossTime)
        {
            textBossTime.enabled = false;
        }

        if (goVsWin)
        {
            goVsWin.SetActive(false);
        }
        if (goVsLose)
        {
            goVsLose.SetActive(false);
        }
        if (goFinished)
        {
            goFinished.SetActive(false);
        }
        efPvpPlayerExp.SetStart();
        if (btnSkip)
        {
            // The skip button is hidden while PVPTargetManaer.IsGuide is true.
            btnSkip.SetActive(!PVPTargetManaer.IsGuide);
        }

        // 难度星级
        for (int i = 0; i < gosDiffLabel.Length; i++)
        {
            // Turns on the first Diff labels. Example: Diff 3 with five labels shows three and
            // hides two.
            if (mm.Diff > i)
            {
                gosDiffLabel[i].SetActive(true);
            }
            else
            {
                gosDiffLabel[i].SetActive(false);
            }
        }
        if (imgMusinDiff)
        {
            imgMusinDiff.sprite = SpriteRes.GetMusicDiss(mm.Diff);
            imgMusinDiff.SetNativeSize();
        }
        // 头像
        if (imgMusicCd)
        {
            imgMusicCd.sprite = SpriteRes.GetMusicCdIcon(mm.CdRes);
        }

        // 排位信息
        preModelRank = Singleton<PVPPlayerManager>.instance.modelRank;
        preFlowerCount = LocalString<PVPData, ED_PvpData>.instance.Flower;
        flowerAnim.Init();

        imgRankBg.sprite = SpriteRes.GetVersusRoleBgIcon(preModelRank.RankBgRes);
        imgRankIcon.sprite = SpriteRes.GetVersusRoleIcon(preModelRank.RankIconRes);
        imgStepIcon.sprite = SpriteRes.GetVersusStepIcon(preModelRank.StepIconRes);
        txtStage.text = preModelRank.Stage.ToString();
        txtStageName.text = preModelRank.StageName;
    }

    public override void Hide()
    {
        gameObject.SetActive(false);
        CancelInvoke("RefreshEnemy");
    }

    public void ShowFlower()
    {
        var model = Singleton<PVPPlayerManager>.instance.modelRank;
        int flower = LocalString<PVPData, ED_PvpData>.instance.Flower;

        // True when PVPPlayerManager now holds a different rank object from the one stored in
        // Show.
        bool isUp = !ReferenceEquals(model, preModelRank);

        // A win animates with SwitchStateByAdd and a loss with SwitchStateByNav, both starting
        // from the state set in ShowEnd.
        if (isWin)
        {
            flowerAnim.SwitchStateByAdd(model.Flower, flower, isUp);
        }
        else
        {
            flowerAnim.SwitchStateByNav(model.Flower, flower, isUp);
        }
    }
    public void ChangeRankIcon()
    {
        // Called through flowerAnim's change event. It plays the up or down animation for the
        // stored result, then shows the current rank's icons and names.
        if (isWin)
        {
            aniChap.Play("ChapUp");
        }
        else
        {
            aniChap.Play("ChapDown");
        }
        var model = Singleton<PVPPlayerManager>.instance.modelRank;


        imgRankBg.sprite = SpriteRes.GetVersusRoleBgIcon(model.RankBgRes);
        imgRankIcon.sprite = SpriteRes.GetVersusRoleIcon(model.RankIconRes);
        imgStepIcon.sprite = SpriteRes.GetVersusStepIcon(model.StepIconRes);
        txtStage.text = model.Stage.ToString();
        txtStageName.text = model.StageName;
    }

    public void ShowExitButton()
    {
        pmFsm.SetState("ActiveExitBtn");

        // The award panel opens once per high-stage event, then the flag is cleared.
        if (newStage)
        {
            newStage = false;
            UITopInfoCtrl.instance.ShowPvpAward();
        }
    }

    /// <summary>
    /// Result stored by ShowEnd and read later by ShowFlower and ChangeRankIcon.
    /// </summary>
    bool isWin = false;
    public override void ShowEnd(bool isWin)
    {
        this.isWin = isWin;
        if (isWin)
        {
            if (goVsWin)
            {
                goVsWin.SetActive(true);
            }
        }
        else
        {
            if (goVsLose)
            {
                goVsLose.SetActive(true);
            }
        }

        if (goFinished)
        {
            goFinished.SetActive(true);
        }

        RefreshEndInfo();
        // Sets the flower display back to the stored pre-battle state so ShowFlower can animate
        // from there.
        flowerAnim.SetToState(preModelRank.Flower, preFlowerCount);
    }

    void RefreshEndInfo()
    {
        // 金币
        BasicValue coin = Singleton<PVPFinishManager>.instance.goldCoin;
        // Each reward row is shown only when its amount is above zero.
        if (coin > new BasicValue(0))
        {
            parentGold.SetActive(true);
            txtGold.text = "" + coin;
        }
        else
        {
            parentGold.SetActive(false);
        }
        // 餐厅经验
        if (efPvpPlayerExp)
        {
            efPvpPlayerExp.SetEnd();
        }
        // 金条
        coin = Singleton<PVPPlayerManager>.instance.coin;
        if (coin > new BasicValue(0))
        {
            parentRoldGold.SetActive(true);
            txtRoleGold.text = "" + coin;
        }
        else
        {
            parentRoldGold.SetActive(false);
        }
        // 复活币
        coin = Singleton<PVPFinishManager>.instance.rebornCoin;
        if (coin > new BasicValue(0))
        {
            parentReborn.SetActive(true);
            txtReborn.text = coin.ToString();
        }
        else
        {
            parentReborn.SetActive(false);
        }

        int winStreak = LocalString<PVPData, ED_PvpData>.instance.GetInt(ED_PvpData.WinStreakCount);
        if (goWinStreak)
        {
            // The streak badge appears from three wins, and its text shows the count minus one.
            // Example: a streak of 4 shows 3.
            goWinStreak.SetActive(winStreak >= 3);
        }
        if (txtWinStreak)
        {
            txtWinStreak.text = (winStreak - 1) + "";
        }
    }
    public void BtnExitFlow()
    {
        BtnSound.PlayBtnClick();
        BattleFlow.ExitCurrentFlow();

        UIPopupCtrl.instance.ShowPvpPanel();
    }
    public void BtnLose()
    {
        BtnSound.PlayBtnClick();
        // The rhythm session is disposed and the panel reset before the loss is reported; BtnWin
        // does the same without the click sound.
        Singleton<RhythmManager>.instance.Dispose();
        UIRhyPanel.instance.Reset();
        BattleFlow.LosePvp();
    }
    public void BtnWin()
    {
        Singleton<RhythmManager>.instance.Dispose();
        UIRhyPanel.instance.Reset();
        BattleFlow.GMWinPvp();
    }
    [SerializeField]
    Transform transCd;
    [SerializeField]
    float cdSpeed = 60;
    void OnMusicPlay(int sam)
    {
        if (gameObject.activeSelf)
        {
            if (transCd)
            {
                // Each music-play event turns the CD by cdSpeed times the frame time, clockwise
                // about the view axis. Example: 60 at a 1/60 s frame turns it 1 degree.
                transCd.Rotate(Vector3.forward, -cdSpeed * Time.deltaTime);
            }
        }
    }
    [SerializeField]
    AudioSource aSource;
    public void PlayStartSound()
    {
        if (aSource)
        {
            aSource.Play();
        }
    }

    public void BtnShareWinStreak()
    {
        var ui = UITopInfoCtrl.instance.ShowShareCtrl();
        int winStreak = LocalString<PVPData, ED_PvpData>.instance.GetInt(ED_PvpData.WinStreakCount);
        // Passes the same streak-minus-one value that RefreshEndInfo shows.
        ui.Refresh(winStreak - 1);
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
