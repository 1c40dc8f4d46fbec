/*
 * Handles the PVP training panel shown before a first match: four buttons enter training levels 1
 * to 4, and BtnDanceTrain prepares a local PVP match, then waits for the find-enemy screen to
 * close before starting it.
 */
using UnityEngine;
using System.Collections;



/// <summary>
/// pvp新手引导，开局前的训练面板
/// </summary>
public class UIGuidePvpTrain : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }


    // Update is called once per frame
    void Update()
    {

    }

    public void BtnEnter01()
    {
        UITrainCtrl.EnterTrain(1);
    }
    public void BtnEnter02()
    {
        UITrainCtrl.EnterTrain(2);
    }
    public void BtnEnter03()
    {
        UITrainCtrl.EnterTrain(3);
    }
    public void BtnEnter04()
    {
        UITrainCtrl.EnterTrain(4);
    }


    /// <summary>
    /// 直接进入pvp
    /// </summary>
    public void BtnDanceTrain()
    {
        // Loads the opponent locally, sets up guide music 0 and resets both combo managers before
        // the find-enemy screen opens.
        Singleton<PVPTargetManaer>.instance.LoadTargetByLocal();
        Singleton<RhythmFlowCtrl>.instance.InitGuideMusic(0);

        Singleton<ComboManager>.instance.ReInit();
        Singleton<PVPTargetComboManager>.instance.ReInit();

        UIPVPFindEnemy.instance.Show();

        StartCoroutine(InvokeToPVP());
    }

    /// <summary>
    /// Polls once per frame until the find-enemy screen closes; on Android the match starts only if
    /// the music loaded, otherwise a toast asks the player to retry.
    /// </summary>
    IEnumerator InvokeToPVP()
    {
        while (UIPVPFindEnemy.IsOpenFind)
        {
            yield return null;
        }

        if (RhythmManager.isAndroid)
        {
            if (RhythmManager.isLoadAndroid)
            {
                ToPvp();

            }
            else
            {
                ToastManager.Show("音乐加载异常，请再试一次");
                Debug.LogWarning("音乐加载异常，请再试一次");
            }
        }
        else
        {
            ToPvp();
        }
    }

    void ToPvp()
    {
        BattleFlow.PVP();

        UIPopupCtrl.instance.HideAllWindow();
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
