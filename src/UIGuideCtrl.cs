/*
 * Drives the beginner guide: it shows the base-stage panel GuideManager reports, teaches the QTE
 * the first time one appears in battle, shows a dialog at certain PVP high-stage steps, and offers
 * finger-hint helpers. The QTE guide listens only while the PopQte flow is unfinished and drops
 * its handlers once a QTE is hit and saved. Update polls a few conditions each frame instead of
 * waiting for events.
 */
using UnityEngine;
using UnityEngine.UI;


public class UIGuideCtrl : MonoBehaviour
{
    [SerializeField]
    [ZenveRix.DisableEdit]
    UIGuide_Base curBasePanel;
    [SerializeField]
    Image imgBg;
    [SerializeField]
    UIGuide_Base[] allPanel;
    [SerializeField]
    GameObject guideParent;

    public G_Animator animCtrl;

    public Transform gParent
    {
        get { return guideParent.transform; }
    }

    /// <summary>
    /// SetCollider turns imgBg on, so an active clickable background also blocks new guide
    /// insertions.
    /// </summary>
    bool canInsertGuide
    {
        get { return !UIPopupCtrl.HasPanel() && !imgBg.enabled && !BattleFlow.IsDancerFlow()
        && !UIGuideDialogCtrl.isShowing; }
    }

    public static UIGuideCtrl instance;


    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        GuideManager.eventOnBaseStep += SetBaseStep;

        // Applies the stored stage at once, so the right panel shows before any step event fires.
        SetBaseStep(ZenveRix.LocalInt<GuideData, ED_Guide>.instance.GetCurBaseStage());

        BattleFlow.eventOnFlowEnter += OnFlowEnterByFailed;

        // QTE handlers are added only while PopQte is unfinished; OnDestroy removes them anyway,
        // and removing a handler that was never added does nothing.
        if (!ZenveRix.LocalInt<GuideData, ED_Guide>.instance.IsFinishFlow(ED_Guide.PopQte))
        {
            QTEManager.eventShowQte += OnShowQte;
            BattleManager.eventOnQTE += OnQte;
        }

        PVPPlayerManager.eventOnHighStage += OnHighStage;
    }

    void OnDestroy()
    {
        GuideManager.eventOnBaseStep -= SetBaseStep;
        BattleFlow.eventOnFlowEnter -= OnFlowEnterByFailed;

        QTEManager.eventShowQte -= OnShowQte;
        BattleManager.eventOnQTE -= OnQte;

        PVPPlayerManager.eventOnHighStage -= OnHighStage;
    }

    void Update()
    {
        // Every 50 frames, while no popup shows and the NormalRepeatStage flow runs before the
        // GiveUp guide is finished, that flow is exited.
        if (Time.frameCount % 50 == 0)
        {
            if (!UIPopupCtrl.HasPanel() && BattleFlow.IsFlow(BattleFlowType.NormalRepeatStage)
                && !ZenveRix.LocalInt<GuideData, ED_Guide>.instance.IsFinishFlow(ED_Guide.GiveUp))
            {
                BattleFlow.ExitCurrentFlow();
            }
        }

        // OnHighStage only records the dialog id; the dialog shows here once the level-up tip is
        // closed and no dancer flow runs, and the flag clears so it shows once.
        if (isShowByPvpStep)
        {
            if(!UITipPvpLvUpPanel.isShowing && !BattleFlow.IsDancerFlow())
            {
                isShowByPvpStep = false;
                UIGuideDialogCtrl.instance.ShowDialog(pvpStepDialogId, null);
            }
        }
    }

    /// <summary>
    /// On entering BossInTime with the QTE guide unfinished, forces a QTE unless a guide is blocked
    /// or the finger is already showing.
    /// </summary>
    void OnFlowEnterByFailed(BattleFlowType tp)
    {
        if (tp == BattleFlowType.BossInTime)
        {
            if (!ZenveRix.LocalInt<GuideData, ED_Guide>.instance.IsFinishFlow(ED_Guide.PopQte))
            {
                if (canInsertGuide && !animCtrl.gameObject.activeSelf)
                {
                    QTEManager.instance.CreateForce();
                }
            }
        }
    }

    int pvpStepDialogId = 1;

    bool isShowByPvpStep;

    /// <summary>
    /// Listed steps map to dialog id 1000 plus the step, e.g. step 15 gives 1015; any other step
    /// clears the flag. A newer event before the dialog shows overwrites the id.
    /// </summary>
    void OnHighStage(int step)
    {
        isShowByPvpStep = true;

        switch(step)
        {
            case 19:
                pvpStepDialogId = 1019;
                break;
            case 18:
                pvpStepDialogId = 1018;
                break;
            case 15:
                pvpStepDialogId = 1015;
                break;
            case 10:
                pvpStepDialogId = 1010;
                break;
            case 5:
                pvpStepDialogId = 1005;
                break;
            case 1:
                pvpStepDialogId = 1001;
                break;
            case 0:
                pvpStepDialogId = 1000;
                break;
            default:
                isShowByPvpStep = false;
                break;
        }
    }

    bool showQte;
    bool isShowDialog;

    /// <summary>
    /// The first guided QTE pauses time and opens dialog 5 with BeginShowQte as its callback;
    /// isShowDialog then stays true, so later QTEs point at once. On hide, the finger is hidden
    /// only if this guide showed it.
    /// </summary>
    void OnShowQte(bool isShow)
    {
        if(isShow)
        {
            if( canInsertGuide && !animCtrl.gameObject.activeSelf)
            {
                showQte = true;

                if(!isShowDialog)
                {
                    isShowDialog = true;

                    Time.timeScale = 0;
                    UIGuideDialogCtrl.instance.ShowDialog(5, BeginShowQte);
                }
                else
                {
                    BeginShowQte();
                }
            }
        }
        if( showQte && !isShow)
        {
            showQte = false;
            animCtrl.Hide();
        }
    }

    void BeginShowQte()
    {
        Time.timeScale = 1;

        Transform qte = QTEManager.instance.GetQte();
        animCtrl.SetPos(qte.position);
        animCtrl.SetRot(Quaternion.identity);
        animCtrl.SetParent(UIBattleCtrl.instance.transform);
        animCtrl.PlayePoint();
    }

    /// <summary>
    /// Runs on the first QTE hit: saves PopQte as finished, then removes the QTE handlers and,
    /// through CheckFlowEvent, the BossInTime listener, so this guide does not run again.
    /// </summary>
    void OnQte()
    {
        ZenveRix.LocalInt<GuideData, ED_Guide>.instance.SetData(ED_Guide.PopQte, 1);
        ZenveRix.LocalInt<GuideData, ED_Guide>.instance.SaveData();

        // 清空引导相关的事件
        QTEManager.eventShowQte -= OnShowQte;
        BattleManager.eventOnQTE -= OnQte;

        CheckFlowEvent();
        animCtrl.Hide();
    }

    /// <summary>
    /// QTE引导完成后取消副本进入的监听
    /// </summary>
    void CheckFlowEvent()
    {
        if(ZenveRix.LocalInt<GuideData, ED_Guide>.instance.IsFinishFlow(ED_Guide.PopQte))
        {
            BattleFlow.eventOnFlowEnter -= OnFlowEnterByFailed;
        }
    }

    /// <summary>
    /// 首次指引基础面板
    /// </summary>
    /// <param name="e"></param>
    void SetBaseStep(ED_Guide e)
    {
        if (curBasePanel)
        {
            curBasePanel.SetActive(false);
        }

        if (e == ED_Guide.BaseFinished)
        {
            GuideManager.eventOnBaseStep -= SetBaseStep;
            
            if (Application.isEditor)
            {
                Debug.Log("新手引导已经完成");
            }
        }
        else
        {
            // The last panel in allPanel whose GuideType matches e is chosen; with no match the
            // previous panel is shown again.
            foreach(var item in allPanel)
            {
                if(item.GuideType() == e)
                {
                    curBasePanel = item;
                }
            }

            curBasePanel.SetActive(true);

            if (Application.isEditor)
            {
                Debug.Log("显示了新手引导的面板： " + e, curBasePanel);
            }
        }
    }

    /// <summary>
    /// 设置背景是否可点击
    /// </summary>
    /// <param name="isEnable"></param>
    public void SetCollider(bool isEnable)
    {
        imgBg.enabled = isEnable;
        SetCollAphla(140);
    }
    public void SetCollAphla(int a)
    {
        var color = imgBg.color;
        // Alpha is given on a 0 to 255 scale, so the 140 from SetCollider becomes about 0.55.
        color.a = a / 255f;
        imgBg.color = color;
    }

    /// <summary>
    /// 在指定位置播放手指指示
    /// </summary>
    public void PlayPoint(Vector3 pos,Quaternion rot)
    {
        animCtrl.SetPos(pos);
        animCtrl.SetRot(rot);
        animCtrl.PlayePoint();
    }

    public void PlayTap(Vector3 pos, Quaternion rot)
    {
        animCtrl.SetPos(pos);
        animCtrl.SetRot(rot);
        animCtrl.PlayTap();
    }
    public void PlayTapByScreen()
    {
        Vector3 va = Vector3.zero;
        va.y = -361f;
        animCtrl.SetLocalPos(va);
        animCtrl.SetRot(Quaternion.identity);
        animCtrl.PlayTap();
    }
    public void PlayHoldByScreen()
    {
        Vector3 va = Vector3.zero;
        va.y = -361f;
        animCtrl.SetLocalPos(va);
        animCtrl.SetRot(Quaternion.identity);
        animCtrl.PlayHold();
    }

    #region ZenveRix

    public void KMDebug()
    {
        Debug.Log(" ---------KMDebug----------", gameObject);
    }

    public void KMEditor()
    {
        Debug.Log(" ---------KMEditor----------", gameObject);
    }
    #endregion



}
