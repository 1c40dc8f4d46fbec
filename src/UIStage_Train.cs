/*
 * Stage panel for rhythm training lessons. Show titles the panel from UITrainCtrl.lastEnterIndex
 * and, except on its first call or when the guide is skipped, calls ShowTrain. ShowTrain and
 * ShowDemo each set the tip text and replay the same animation; UITrainCtrl calls ShowDemo when
 * the rhythm pauses for the player. ShowEnd opens the finish popup as a win or a loss. The buttons
 * set UITrainCtrl.isSkipGuide before re-entering or advancing, which decides the music the next
 * run loads.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIStage_Train : MonoBehaviour, IStageInfo {
    [SerializeField]
    private Text txtTitle;
    [SerializeField]
    private Text txtDesc;
    [SerializeField]
    private Animation anim;
    [SerializeField]
    private Text txtTip;

    [SerializeField]
    private GameObject parentFinish;
    [SerializeField]
    private GameObject pnlGuideFinish;
    [SerializeField]
    private GameObject pnlLose;
    [SerializeField]
    private UIPvpEfPlayerExp efExp;
    [SerializeField]
    private Text txtBtnFinished;

    public static UIStage_Train instance;

    [SerializeField]
    private GameObject goFinishByTrain;
    [SerializeField]
    private Text txtFinishByTrain;

    /// <summary>
    /// Cleared by the first Show, so the first display of the panel does not call ShowTrain.
    /// </summary>
    private bool isShowFirst = true;

    private void Awake() {
        instance = this;
    }
    // Use this for initialization
    void Start () {
	
	}

 

    /// <summary>
    /// Empty: enemy updates and the boss timer show nothing on this panel.
    /// </summary>
    public void Refresh(EnemyBase fb)
    {
    }

    public void RefreshBossTime(float time, float max)
    {
    }

    public void Show(EnemyBase fb)
    {
  
        // Closes a finish popup left open from the previous attempt before the panel is shown
        // again.
        if (parentFinish.activeSelf)
        {
            UIPopWindow.Hide(parentFinish);
        }
        gameObject.SetActive(true);
        Invoke("InvokeEfExp", 0.2f);
        // Indexes 1 to 3 have their own titles; 4 and any other value share the last branch.
        if (UITrainCtrl.lastEnterIndex == 1)
        {
            txtTitle.text = "4打节奏教学";
            txtDesc.text = "视听前3拍，击打第4拍";
        }
        else if (UITrainCtrl.lastEnterIndex == 2)
        {
            txtTitle.text = "8打节奏教学";
            txtDesc.text = "视听前4拍，击打后4拍";
        }
        else if (UITrainCtrl.lastEnterIndex == 3)
        {
            txtTitle.text = "点划节奏教学";
            txtDesc.text = "视听前4拍，点或划后4拍";
        }
        else
        {
            txtTitle.text = "长划节奏教学";
            txtDesc.text = "视听前4拍，点或长划后4拍";

        }

        if (isShowFirst)
        {
            isShowFirst = false;
            return;
        }

        if( UITrainCtrl.isSkipGuide) {
            return;
        }
        ShowTrain();
    }

    void InvokeEfExp() {
        if(efExp) {
            efExp.SetStart();
        }
    }

    public void ShowTrain()
    {
        if (txtTip) {
            txtTip.text = "演示";
        }
        anim.Play();
    }

    public void ShowDemo() {
        if(txtTip) {
            txtTip.text = "请练习";
        }
        anim.Play();
    }

    public void ShowEnd(bool isWin)
    {
        // A win fills the popup after 0.1 seconds; a loss fills it at once.
        if (isWin) {
            Invoke("RefreshWin", 0.1f);
        }
        else {
            ShowLose();
        }
    }
    void ShowLose() {
        UIPopWindow.Show(parentFinish);

        // Once dance guidance is finished, both outcomes show only the short result line instead
        // of the guide panels.
        if (ZenveRix.LocalInt<GuideData, ED_Guide>.instance.IsFinishDance()) {
            goFinishByTrain.SetActive(true);
            txtFinishByTrain.text = "有瑕疵";
        }
        else {
            pnlLose.SetActive(true);
            pnlGuideFinish.SetActive(false);
        }
    }
    public void RefreshWin() {
        UIPopWindow.Show(parentFinish);

        if (ZenveRix.LocalInt<GuideData, ED_Guide>.instance.IsFinishDance()) {
            goFinishByTrain.SetActive(true);
            txtFinishByTrain.text = "满连！";
        }
        else {
            pnlGuideFinish.SetActive(true);
            pnlLose.SetActive(false);
             // The exp comes from UITrainCtrl.lastExp and is handed on before the progress bar
             // animation plays.
             int exp = UITrainCtrl.lastExp;
            Singleton<PVPFinishManager>.instance.GuideSetExp(exp);

            // 播放进度动画
            if (efExp) {
                efExp.SetEnd();
                efExp.EffExpSlider();
            }

            if (txtBtnFinished) {
                string t = "下个技法";
                // Lesson 4 is the last, because EnterNextTrain leaves training after it, so the
                // button text changes for it.
                if (UITrainCtrl.lastEnterIndex == 4) {
                    t = "开始试炼";
                }
                txtBtnFinished.text = t;
            }
        }
    }

    public void Hide() {
        gameObject.SetActive(false);
    }

    public void BtnNextFlow() {
        UITrainCtrl.isSkipGuide = false;
        UITrainCtrl.EnterNextTrain();
    }

    public void BtnAgain() {
        UITrainCtrl.isSkipGuide = false;
        UITrainCtrl.ReEnterTrain();
    }

    public void BtnAgainAndSkipGuide() {
        // Skipping the guide makes UITrainCtrl.musicIndex add 4 to the lesson index.
        UITrainCtrl.isSkipGuide = true;
        UITrainCtrl.ReEnterTrain();
    }

    public void BtnReturn() {
        UIPopWindow.Hide(parentFinish);
        // Waits UIPopWindow.Duration for the popup to close before leaving the flow and opening
        // the PvP panel.
        Invoke("ReturnFloor", UIPopWindow.Duration);
    }

    void ReturnFloor() {
        BattleFlow.ExitCurrentFlow();
        UIPopupCtrl.instance.ShowPvpPanel();
    }

	// Update is called once per frame
	void Update () {
	
	}

    public void KMDebug()
    {
        Debug.Log(" ---------KMDebug----------", this.gameObject);
    }

    public void KMEditor()
    {
        Debug.Log(" ---------KMEditor----------", this.gameObject);
    }
}
