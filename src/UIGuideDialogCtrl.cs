/*
 * Shows a guide dialog as a list of text lines loaded by dialog id. Each accepted press of BtnNext
 * shows the next line; after the last line the panel hides and the caller's callback runs. The
 * static isShowing flag is true from ShowDialog until Finished. ShowDialogTip maps a tip guide to
 * its dialog id and records that tip once its dialog closes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIGuideDialogCtrl : MonoBehaviour
{
    public delegate void DelOnDialog();

    public static UIGuideDialogCtrl instance = null;

    [SerializeField]
    [ZenveRix.DisableEdit]
    int curDialogIndex = 0; //当前的AI文本顺序
    List<string> curDialogs = new List<string>();////当前的AI所有的文本,存在data，target面板上
    DelOnDialog onFinished;//回调

    [SerializeField]
    Text txtDialog;//显示文本框

    [SerializeField]
    GameObject goParent;//隐藏和显示fsm，body，弹出框

    [SerializeField]
    GameObject goFSM;//播放指向动画

    [SerializeField]
    UnityEngine.Rendering.SortingGroup sGroup;//弹出框为了更新显示层级，强制渲染

    public static bool isShowing = false;//代表现在数值正在显示

    public static bool isPlayLetsgo;

    ED_Guide curTipGuide;

    void Awake()
    {
        instance = this;
    }


    // Use this for initialization
    void Start()
    {

    }

    /// <summary>
    /// Delay before BtnNext is accepted: 0.5 after a dialog opens and 0.3 after each advance.
    /// </summary>
    [SerializeField]
    [ZenveRix.DisableEdit]
    float waitButton = .5f;

    // Update is called once per frame
    void Update()
    {
        if (waitButton > 0)
        {
            // Changing timeScale does not change fixedDeltaTime, so this countdown keeps running
            // while guides pause the game with timeScale 0.
            waitButton -= Time.fixedDeltaTime;
        }
    }

    public void ShowDialog(int function, DelOnDialog methodFinished)
    {
        isShowing = true;
        waitButton = 0.5f;

        curDialogs.Clear();
        curDialogIndex = 0;
        onFinished = methodFinished;

        List<string> l = StaticJson<StaticActorChat>.Instance().GetDialogs(function);

        // If no lines are found, the callback runs at once and the panel is never shown.
        if (l == null)
        {

            Debug.Log("新手引导对白为空");
            Finished();
            return;
        }
        goParent.SetActive(true);
        goFSM.SetActive(true);
        curDialogs = l;
        StartDialog();
    }

    public void PlaySound()
    {
        if (isPlayLetsgo)
        {
            ZenveRix.SoundManager.PlaySound("Letsgo", Vector3.zero, 0, 0, 0);
            isPlayLetsgo = false;
        }
        else
        {
            ZenveRix.SoundManager.PlayRangeSound("Cheer", Vector3.zero);
        }
    }

    void StartDialog()
    {
        // A non-null but empty list finishes on the first call.
        if (curDialogs.Count <= curDialogIndex)
        {
            Finished();
            return;
        }
        txtDialog.text = curDialogs[curDialogIndex];
        curDialogIndex++;
    }

    public void BtnNext()
    {
        // A press is accepted only after the wait runs out and after HideFsm hides the pointer
        // animation that ShowDialog turns on.
        if (waitButton <= 0 && !goFSM.activeSelf && curDialogs != null)
        {
            StartDialog();
            waitButton = .3f;
        }
    }

    void Finished()
    {
        // The callback runs before the panel is hidden and before isShowing is cleared.
        if (onFinished != null)
        {
            onFinished();
        }
        goParent.SetActive(false);
        isShowing = false;
    }

    public void SetSort(int s)
    {
        sGroup.sortingOrder = s;
    }

    #region

    public void ShowDialogTip(ED_Guide e)
    {
        // Tips show only after the whole guide is finished and only while this tip's flow is
        // unfinished. Enum values not listed below keep dialog id 201.
        if (ZenveRix.LocalInt<GuideData, ED_Guide>.instance.IsFinishAll())
        {
            if (!ZenveRix.LocalInt<GuideData, ED_Guide>.instance.IsFinishFlow(e))
            {
                curTipGuide = e;
                int tips = 201;
                switch (e)
                {
                    case ED_Guide.TipReborn:
                        tips = 231;
                        break;
                    case ED_Guide.TipRebornSkill:
                        tips = 241;
                        break;
                    case ED_Guide.TipRole:
                        tips = 201;
                        break;
                    case ED_Guide.TipRoleHandBook:
                        tips = 221;
                        break;
                    case ED_Guide.TipRoleUpgrade:
                        tips = 211;
                        break;
                }
                ShowDialog(tips, FinishedTip);
            }
        }
    }

    public static void ShowTip(ED_Guide e)
    {
        if (instance)
            instance.ShowDialogTip(e);
    }

    #endregion

    //把AI font隐藏
    public void HideFsm()
    {
        goFSM.SetActive(false);
    }

    void FinishedTip()
    {
        // curTipGuide holds the most recently started tip, so this stores 1 for that tip.
        ZenveRix.LocalInt<GuideData, ED_Guide>.instance.SetData(curTipGuide, 1);
    }

    void KMDebug()
    {
        // Opens dialog id 1 with no callback.
        ShowDialog(1, null);
    }

}
