/*
 * Rolls a reward box when the player reaches a higher PVP stage, opens it at once, and keeps it so
 * the box content panel can show it with an optional single reroll. TakeStageBox clears both
 * reward slots, picks an outcome from configured weights and fills one of modelDrop or shopBox.
 * ShowAward and RollAgain then show whichever slot is set and clear it, so TakeStageBox must run
 * first.
 */
using ZenveRix;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;

public class PVPDropManager : Singleton<PVPDropManager> {

    void Start() {
        PVPPlayerManager.eventOnHighStage += OnHighStage;
    }
    void OnDestroy() {
        PVPPlayerManager.eventOnHighStage -= OnHighStage;
    }

    private void OnHighStage(int h) {
        this.TakeStageBox (true);
    }

    /// <summary>
    /// Set by TakeStageBox and cleared when ShowAward wires the reroll button; RollAgain passes
    /// false, so a box gets at most one reroll.
    /// </summary>
    private bool mIsHasRoll = false;

    public ModelDropBox modelDrop {
        get;private set;
    }
    public ModelShopBoxContent shopBox {
        get;private set;
    }

    public void TakeStageBox(bool hasRoll=true){
        mIsHasRoll = hasRoll;
        shopBox = null;
        modelDrop = null;

        float[] factors = new float[3];
        factors [0] = GlobalParms.GetFloat ("rare_pvpDrop_notChange");
        factors [1] = GlobalParms.GetFloat ("rare_pvpDrop_shop01");

        // For example, weights 60 and 25 leave 15 for the third outcome.
        factors [2] = 100 - factors [0] - factors [1];//配置表中的值相加不足100 就用这种方式处理一下机率了 

        int i = KMTools.Odds (factors);

        int shopNum = 170002;
        bool isOpenUI = true;

        // Index 0 opens drop box 170002 through DropManager without the shop UI; 1 and 2 read shop
        // boxes 160001 and 160002 from the shop box table and open them through ShopManager.
        switch (i) {
        case 0:
            isOpenUI = false;
            shopNum = 170002;
            break;
        case 1:
            shopNum = 160001;
            break;
        case 2:
            shopNum = 160002;
            break;
        case 3:
            shopNum = 160003;
            break;	
        }

        if (isOpenUI) {
            shopBox = StaticJson<StaticShopBoxContent>.Instance().GetModel(shopNum);
            ShopManager.instance.OpenShopBox (shopBox,true);
        } else {
            modelDrop = new ModelDropBox (shopNum, false);
            DropManager.instance.OpenBox (modelDrop,false);
        }

          

        string ws = "阶段新宝箱 " + shopNum;

        for (int j = 0; j < factors.Length; j++) {
            ws += "   机率"+j+":  "+factors [j];            
        }
        ws += " 随到了 " + i;
        Debug.Log (ws);
    }

    public void ShowAward(){
        UIBoxContentPanel ubc = UIBoxContentPanel.instance;
        if (modelDrop != null) {
            ubc.Refresh (modelDrop,false);
            ubc.gameObject.SetActive (true);
            modelDrop = null;
        } else if (shopBox != null) {
            ubc.Refresh (shopBox,false);
            ubc.gameObject.SetActive (true);
            shopBox = null;
        }

        if (mIsHasRoll) {
            mIsHasRoll = false;
            ubc.SetRollByFreeOrStep (null, RollAgain);
        }
        ubc.eventOnClose += OnCloseAward;
    }
    /// <summary>
    /// Shows the new box here directly, since ShowAward is not called again on this path.
    /// </summary>
    void RollAgain(){
        Debug.Log ("又Roll了一次");
        TakeStageBox (false);
        UIBoxContentPanel ubc = UIBoxContentPanel.instance;
        if (modelDrop != null) {
            ubc.Refresh (modelDrop,false);
            ubc.gameObject.SetActive (true);
            modelDrop = null;
        } else if (shopBox != null) {
            ubc.Refresh (shopBox,false);
            ubc.gameObject.SetActive (true);
            shopBox = null;
        }
        ubc.eventOnClose += OnCloseAward;
        Analytics.CustomEvent ("ad_reroll_step_reward");
    }
    void OnCloseAward(){
        
    }


    /// <summary>
    /// Runs the roll-and-show sequence from the component's context menu in the Unity editor.
    /// </summary>
    [ContextMenu("获取阶段宝箱")]
    void TestTake(){
        TakeStageBox (true);
        ShowAward ();
    }


    #region KMDebug

    public void KMDebug () {
        Debug.Log (" ---------KMDebug----------", this.gameObject);

    }

    public void KMEditor () {
        Debug.Log (" ---------KMEditor----------", this.gameObject);
    }
    #endregion
}
