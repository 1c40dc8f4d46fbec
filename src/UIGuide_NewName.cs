/*
 * Runs the guide step where the player picks a name. The input field passes its final text to
 * OnEndEdit, and BtnOk checks it before starting a coroutine that counts LeanCloud "PVPData"
 * records with that name. Empty names and names that fail the sensitive-word check stop with a
 * toast. Only a count of zero stores the name in local PVP data, finishes the step and flags a
 * first player upload.
 */
using ZenveRix;
using LeanCloud;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIGuide_NewName : UIGuide_Base
{
    /// <summary>
    /// Set from the start of CheckReName until its result is handled, whatever the result, so BtnOk
    /// starts at most one query at a time.
    /// </summary>
    private bool checking;
    private string inputName = string.Empty;

    public UIGuide_NewName()
    {
    }

    private void Start()
    {
    }

    private void Update()
    {
    }

    public override ED_Guide GuideType()
    {
        return ED_Guide.NewName;
    }

    public void OnEndEdit(string s)
    {
        this.inputName = s;
    }

    protected override void OnShow()
    {
        UIGuideCtrl.instance.SetCollider(true);
    }

    public void BtnOk()
    {
        if (string.IsNullOrEmpty(this.inputName))
        {
            ToastManager.Show("名字为空");
            return;
        }

        var staiticJson = StaticJson<StaticSensitive>.Instance();
        if (!staiticJson.CanUseWord(this.inputName))
        {
            ToastManager.Show("名字不能包含：" + StaticSensitive.lastFeiFa);
            return;
        }

        if (!this.checking)
        {
            base.StartCoroutine(this.CheckReName());
        }
        else
        {
            ToastManager.Show("正在创建中");
        }
    }

    public IEnumerator CheckReName()
    {
        this.checking = true;
        // Copied so that edits made while the query runs do not change which name is checked or
        // saved.
        string inputName = this.inputName;
        yield return new WaitForEndOfFrame();
        AVQuery<AVObject> query = new AVQuery<AVObject>("PVPData");
        bool isWait = true;
        bool needRename = false;
        bool serverError = false;
        
        query = query.WhereEqualTo("name", inputName);
        // The continuation only sets flags; the loop below polls isWait once per frame, and all
        // toasts and data writes happen in the coroutine after it.
        query.CountAsync().ContinueWith(t =>
        {
            if (t.IsCanceled || t.IsFaulted)
            {
                Debug.Log("查找失败" + t.Exception);
                isWait = false;
                serverError = true;
            }
            else
            {
                if (t.Result > 0)
                {
                    needRename = true;
                }
                isWait = false;
            }
        });
        while (isWait)
        {
            yield return null;
        }
        if (serverError)
        {
            ToastManager.Show("服务器繁忙请重试");
        }
        else if (needRename)
        {
            ToastManager.Show("已经存在的名字，请重试");
        }
        else
        {
            // Releases the input blocker that OnShow turned on, before the step is marked
            // finished.
            UIGuideCtrl.instance.SetCollider(false);
            LocalString<PVPData, ED_PvpData>.instance.SetData(ED_PvpData.PVPName, inputName);
            SetFinish();
            Singleton<AV_Manager>.instance.needUploadPlayerFirst = true;
        }
        this.checking = false;
    }

    public void KMDebug()
    {
        Debug.Log(" ---------KMDebug----------", base.gameObject);
    }

    public void KMEditor()
    {
        Debug.Log(" ---------KMEditor----------", base.gameObject);
    }
}
