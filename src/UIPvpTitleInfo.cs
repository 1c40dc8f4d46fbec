/*
 * Shows the player's PVP title card: level, name, experience bar, stage and rank icons, flowers
 * and score. Start subscribes to the player-manager events when isListener is set, then calls
 * Refresh to pull every current value once. With isListener off, the card only changes when
 * Refresh is called again. Each handler updates one section independently of the others.
 */
using ZenveRix;
using UnityEngine;
using UnityEngine.UI;

public class UIPvpTitleInfo : MonoBehaviour {
    #region 数值

    [SerializeField]
    private Text txtLevel;
    [SerializeField]
    private Text txtName;
    [SerializeField]
    private Slider sldExp;
    [SerializeField]
    private Text txtExp;

    [SerializeField]
    private GameObject goStage;

    [SerializeField]
    private Image imgStageIcon;
    [SerializeField]
    private Text txtStage;
    [SerializeField]
    private Text txtStageName;

    [SerializeField]
    private Image imgRankIcon;
    [SerializeField]
    private Image imgRankBg;

    [SerializeField]
    private GameObject parentFlowers;
    [SerializeField]
    private UIPvpFlowerCtrl prbFlowers;

    private UIPvpFlowerCtrl mFlowers;

    [SerializeField]
    private GameObject goScore;
    [SerializeField]
    private Text txtScore;

    [SerializeField]
    private GameObject goStageProtected;

    #endregion 数值

    /// <summary>
    /// Creates the flower widget from the prefab under parentFlowers on first access and caches it.
    /// It stays null while either reference is missing, which turns OnFlower into a no-op.
    /// </summary>
    private UIPvpFlowerCtrl uiFlowers {
        get {
            if (mFlowers == null && parentFlowers && prbFlowers) {
                mFlowers = parentFlowers.AddChild<UIPvpFlowerCtrl>(prbFlowers, true, false);
            }
            return mFlowers;
        }
    }

    /// <summary>
    /// When false, manager events are ignored and the card keeps the snapshot taken by Refresh.
    /// </summary>
    [SerializeField]
    private bool isListener = true;

    #region 成长相关

    private int maxValue;

    [SerializeField]
    private GameObject goAwardBox;
    [SerializeField]
    private UIVersusRankItem boxItem;

    private int curExp {
        get {
            return LocalString<PVPData, ED_PvpData>.instance.GetInt(ED_PvpData.Exp);
        }
    }

    #endregion 成长相关

    #region record

    private ModelVersusRank modelRank;

    #endregion record

    private void Start() {
        if (isListener) {
            PVPPlayerManager.eventOnLevel += OnLevel;
            PVPPlayerManager.eventOnExp += OnExp;
            PVPPlayerManager.eventOnFlower += OnFlower;
            PVPPlayerManager.eventOnRank += OnModelRank;
            PVPPlayerManager.eventOnScore += OnScore;
        }

        Refresh();
    }

    private void OnDestroy() {
        if (isListener) {
            PVPPlayerManager.eventOnLevel -= OnLevel;
            PVPPlayerManager.eventOnExp -= OnExp;
            PVPPlayerManager.eventOnFlower -= OnFlower;
            PVPPlayerManager.eventOnRank -= OnModelRank;
            PVPPlayerManager.eventOnScore -= OnScore;
        }
    }

    /// <summary>
    /// Needs PVPPlayerManager.instance and the local PVP data to exist. The name is set only here,
    /// because no event updates it.
    /// </summary>
    public void Refresh() {
        PVPPlayerManager mgr = PVPPlayerManager.instance;
        PVPData local = LocalString<PVPData, ED_PvpData>.instance;

        OnLevel(mgr.level);
        OnExp(local.GetInt(ED_PvpData.Exp));

        OnFlower(local.Flower);

        OnModelRank(mgr.modelRank);

        OnScore(local.GetInt(ED_PvpData.Score));

        OnName();
    }

    private void OnName() {
        if (txtName) {
            txtName.text = LocalString<PVPData, ED_PvpData>.instance.GetData(ED_PvpData.PVPName);
        }
    }

    private void OnLevel(int level) {
        txtLevel.SetText(level + "级");
    }

    /// <summary>
    /// Both the text and the slider read curExp from stored data rather than the argument. A
    /// NextExp of 0 shows Max and a full bar; otherwise 30 of 120 shows 30/120 and a slider at
    /// 0.25.
    /// </summary>
    private void OnExp(int exp) {
        maxValue = PVPPlayerManager.instance.NextExp;
        if (maxValue != 0) {
            txtExp.SetText(curExp + "/" + maxValue);
        } else {
            txtExp.SetText("Max");
        }

        if (sldExp) {
            if (maxValue != 0) sldExp.value = curExp * 1.0f / maxValue;
            else sldExp.value = 1.0f;
        }
    }

    /// <summary>
    /// Passes the rank model's Flower value together with the current count.
    /// </summary>
    private void OnFlower(int curCount) {
        if (uiFlowers) {
            uiFlowers.Refresh(PVPPlayerManager.instance.modelRank.Flower, curCount);
        }
    }

    /// <summary>
    /// The model is stored even when null, but a null leaves the shown rank visuals unchanged. The
    /// award box shows only for a non-zero templateID, and the box item refreshes only while it is
    /// active.
    /// </summary>
    private void OnModelRank(ModelVersusRank m) {
        modelRank = m;
        if (m == null) return;
        if (goAwardBox) goAwardBox.SetActive(m.templateID != 0);
        if (boxItem && boxItem.gameObject.activeSelf) {
            boxItem.Refresh(modelRank);
        }

        txtStage.SetText(modelRank.Stage.ToString());
        txtStageName.SetText(modelRank.StageName);
        if (imgStageIcon) {
            imgStageIcon.sprite = SpriteRes.GetVersusStepIcon(modelRank.StepIconRes);
        }

        // Stage 0 switches the card to the score block instead of the stage block.
        if (m.Stage == 0) {
            if (goScore) goScore.SetActive(true);
            if (goStage) goStage.SetActive(false);
        }

        // Hidden at stage 20 whatever IsHold says; at any other stage it follows IsHold.
        if (goStageProtected) {
            if (m.Stage == 20) {
                goStageProtected.SetActive(false);
            } else {
                goStageProtected.SetActive(m.IsHold);
            }
        }

        if (imgRankIcon) {
            imgRankIcon.sprite = SpriteRes.GetVersusRoleIcon(m.RankIconRes);
        }

        if (imgRankBg) {
            imgRankBg.sprite = SpriteRes.GetVersusRoleBgIcon(m.RankBgRes);
        }
    }

    private void OnScore(int score) {
        txtScore.SetText(score.ToString());
    }

    #region KM DEBUG

    public void KMDebug() {
        Debug.Log(" ---------KMDebug----------", gameObject);
    }

    public void KMEditor() {
        Debug.Log(" ---------KMEditor----------", gameObject);
    }

    #endregion KM DEBUG
}
