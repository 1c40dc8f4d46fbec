/*
 * Waits until play is outside every dancer flow. Then, after a short delay and while no PvP
 * level-up tip is showing, it shows the closing dialog; closing that dialog marks the training
 * guide finished.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGuide_TrainDanceFinish : UIGuide_Base {

    void OnBackMain(BattleFlowType tp)
    {
        Check();
    }

    void Check()
    {
        if (!BattleFlow.IsDancerFlow())
        {
            BattleFlow.eventOnFlowEnter -= OnBackMain;
            isMainScene = true;
        }
    }

    bool isMainScene;
    float waitForShow = 0.2f;

    public override ED_Guide GuideType()
    {
        return ED_Guide.TrainDanceFinished;
    }

    protected override void OnShow()
    {
        base.OnShow();

        BattleFlow.eventOnFlowEnter += OnBackMain;
        // Also checks at once, so it works when the guide opens outside a dancer flow.
        Check();
    }

    #region

    // Use this for initialization
    void Start()
    {

    }

    void OnDestroy()
    {
        BattleFlow.eventOnFlowEnter -= OnBackMain;
    }

    // Update is called once per frame
    void Update()
    {
        // While the level-up tip is showing, the countdown stops too; it uses scaled deltaTime, so
        // pausing the game also holds it.
        if (isMainScene && !UITipPvpLvUpPanel.isShowing)
        {
            if (waitForShow > 0)
            {
                waitForShow -= Time.deltaTime;
                return;
            }

            // Cleared first, so the dialog opens only once.
            isMainScene = false;
            UIGuideDialogCtrl.instance.ShowDialog(18, SetFinish);
        }
    }
    #endregion
}
