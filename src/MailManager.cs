/*
 * Fetches mail from the LeanCloud "Mail" class and merges it into the local MailData store, then
 * tells UI listeners through eventOnRefresh. Start waits until player data exists and the guide is
 * finished, then runs two queries: one for the player's personal mail by object id, and one for
 * global mail that is active now and changed since the last sync. The async callbacks only store
 * their results and set updateSelfMail or updateMail. Update later applies those results to
 * MailData, saves, and fires the event. OpenMail, OpenSelfMail and DelMail are what the mail UI
 * calls to claim or remove a mail.
 */
using System.Collections;
using System.Collections.Generic;
using System;

using UnityEngine;
using UnityEngine.UI;

using ZenveRix;
using LeanCloud;

public class MailManager : Singleton<MailManager>
{

    public const string Class_Name = "Mail";


    /// <summary>
    /// Fallback personal mail id, used by RefreshSelf when the player record's mail field is empty
    /// or "0".
    /// </summary>
    internal static string selfMailObjId = string.Empty;
    public AVObject selfMail;

    List<AVObject> mails = new List<AVObject>();
    /// <summary>
    /// Cleared the first time WaitForUpdate gets past its wait, so the pair of queries runs only
    /// once for this component.
    /// </summary>
    bool needRefresh = true;
    /// <summary>
    /// Set inside the query callbacks and read and cleared by Update, which does the actual merge
    /// into MailData.
    /// </summary>
    bool updateMail;
    bool updateSelfMail;
    public DateTime createTime;

    public delegate void OnState();
    /// <summary>
    /// Raised after a personal mail is stored, after new global mail is added and after a mail is
    /// claimed; UIMailCtrl and UIMailRedPoint subscribe to it.
    /// </summary>
    public static OnState eventOnRefresh;

    void Start()
    {
        StartCoroutine(WaitForUpdate());
    }

    /// <summary>
    /// 等待依赖的数据更新完成.
    /// </summary>
    IEnumerator WaitForUpdate()
    {
        // Polls once per frame and stays held back until the player object is loaded and every
        // guide step is finished.
        while (!AV_Manager.hasPlayerData || !LocalInt<GuideData, ED_Guide>.instance.IsFinishAll())
        {
            yield return null;
        }

        if (needRefresh)
        {
            needRefresh = false;

            RefreshSelf();
            RefreshGlobal();
        }
    }

    #region 联动数据库

    void RefreshGlobal()
    {
        var q = new AVQuery<AVObject>(Class_Name);

        var nowTime = TimeManager.nowTime;

        // Keeps only global mails whose window contains the current time, enableTime < now <
        // disableTime, with both bounds exclusive.
        q = q.WhereEqualTo("isGlobal", true);
        q = q.WhereLessThan("enableTime", nowTime);
        q = q.WhereGreaterThan("disableTime", nowTime);

        // When a sync time is stored, only mails changed after it are fetched; with none stored,
        // every active global mail comes back.
        string date = LocalString<MailData, ED_Mail>.instance.lastUpdateTime;
        if (!string.IsNullOrEmpty(date))
        {
            DateTime time = TimeManager.GetDateTime(date);
            q = q.WhereGreaterThan("updatedAt", time);
        }

        q.FindAsync().ContinueWith(t =>
        {
            if (t.IsCanceled || t.IsFaulted) Debug.Log("寻找失败" + t.Exception);
            else
            {
                // Each successful result replaces the list instead of appending to it; an empty
                // result leaves updateMail unset, so Update does nothing.
                mails = new List<AVObject>();

                foreach (AVObject ac in t.Result)
                {
                    mails.Add(ac);
                }

                if (mails.Count > 0)
                {
                    updateMail = true;

                    Debug.Log("下载了邮件：" + mails.Count);
                }
            }
        });
    }

    void RefreshSelf()
    {
        var avObj = AV_Manager.curPlayerObj;

        // The player's "mail" field holds the object id of a personal mail, and both "0" and empty
        // mean there is none.
        string objId = avObj["mail"].ToString();
        createTime = avObj.CreatedAt.Value;

        if (string.IsNullOrEmpty(objId) || objId == "0")
        {
            objId = selfMailObjId;
        }

        // If neither the field nor selfMailObjId gives an id, no request is made.
        if (!string.IsNullOrEmpty(objId) && objId != "0")
        {
            var q = new AVQuery<AVObject>(Class_Name);

            q.GetAsync(objId).ContinueWith(t =>
            {
                if (t.IsCanceled || t.IsFaulted) Debug.Log("寻找失败" + t.Exception);
                else
                {
                    selfMail = t.Result;

                    if (selfMail != null)
                    {
                        // A null result leaves the flag off, so Update never reads a null
                        // selfMail.
                        updateSelfMail = true;
                    }
                    else Debug.Log("个人邮件回调为空");
                }
            });
        }
    }

    void Update()
    {
        // Nothing is applied until player data is present, and the flags stay set until then.
        if (AV_Manager.hasPlayerData)
        {
            if(updateSelfMail)
            {
                updateSelfMail = false;

                AV_Manager.instance.needUploadPlayer = true;
                AV_Manager.instance.setMailToNull = true;

                // A personal mail not yet stored is built from its title, text and json fields and
                // added; one already stored goes to ResetMail instead of being added twice.
                if (!LocalString<MailData, ED_Mail>.instance.HasMail(selfMail.ObjectId))
                {
                    MailInfo m = new MailInfo(selfMail.ObjectId);

                    m.InitContent(selfMail["title"].ToString(), selfMail["text"].ToString(), selfMail["json"].ToString());

                    LocalString<MailData, ED_Mail>.instance.AddMail(m);

                    Debug.Log("添加了个人邮件");
                }
                else
                {
                    LocalString<MailData, ED_Mail>.instance.ResetMail(LocalString<MailData, ED_Mail>.instance.GetMail(selfMail.ObjectId));
                }

                LocalString<MailData, ED_Mail>.instance.SaveData();

                if (eventOnRefresh != null)
                {
                    eventOnRefresh();
                }
            }

            if (updateMail)
            {
                updateMail = false;

                // The sync time is stamped before merging, so the next RefreshGlobal asks only for
                // mails updated after this moment.
                LocalString<MailData, ED_Mail>.instance.SetData(ED_Mail.LastUpdateTime, TimeManager.GetCurTime().ToString());

                // Saves and notifies only when RefreshMail actually added at least one mail.
                if (RefreshMail())
                {
                    LocalString<MailData, ED_Mail>.instance.SaveData();

                    if (eventOnRefresh != null)
                    {
                        eventOnRefresh();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Adds each fetched mail whose ObjectId is not yet in MailData and reports whether any was
    /// added; three fetched mails, one already stored, add two and return true.
    /// </summary>
    bool RefreshMail()
    {
        bool updata = false;

        for (int i = 0; i < mails.Count; i++)
        {
            if (!LocalString<MailData, ED_Mail>.instance.HasMail(mails[i].ObjectId))
            {
                MailInfo m = new MailInfo(mails[i].ObjectId);

                m.InitContent(mails[i]["title"].ToString(), mails[i]["text"].ToString(), mails[i]["json"].ToString());

                LocalString<MailData, ED_Mail>.instance.AddMail(m);

                updata = true;
            }
        }

        return updata;
    }

    #endregion

    /// <summary>
    /// 打开邮件.
    /// </summary>
    /// <param name="mail">Mail.</param>
    public bool OpenMail(MailInfo mail)
    {
        // Returns false without touching data for a null, already claimed or deleted mail;
        // UIMailInfo.BtnGetAward grants rewards only when this returns true.
        if (mail == null)
        {
            Debug.LogError("邮件为空");
            return false;
        }

        if (mail.isGet)
        {
            ToastManager.Show("此邮件已经领取");
            return false;
        }

        if (mail.isDel)
        {
            ToastManager.Show("邮件已经过期");
            return false;
        }
        Debug.Log("获取了邮件");

        // The mail is marked opened and saved before listeners redraw, so they see the claimed
        // state.
        ZenveRix.LocalString<MailData, ED_Mail>.instance.OpenMail(mail);
        ZenveRix.LocalString<MailData, ED_Mail>.instance.SaveData();


        if (eventOnRefresh != null)
        {
            eventOnRefresh();
        }

        return true;
    }

    public void OpenSelfMail()
    {
        // Goes through OpenMail, so the same null, claimed and deleted checks apply.
        if (LocalString<MailData, ED_Mail>.instance.selfMail != null)
        {
            OpenMail(LocalString<MailData, ED_Mail>.instance.selfMail);
        }
    }

    /// <summary>
    /// 删除邮件.
    /// </summary>
    /// <param name="mail">Mail.</param>
    public void DelMail(MailInfo mail)
    {
        // An already deleted mail is skipped with no save.
        if (!mail.isDel)
        {
            LocalString<MailData, ED_Mail>.instance.DelMail(mail);
            LocalString<MailData, ED_Mail>.instance.SaveData();
        }
    }

    /// <summary>
    /// Maps a reward type to a hero attribute: Gem gives Diamond, Reborn gives RebornCoin, and Gold
    /// or any other type gives Gold.
    /// </summary>
    E_HeroAttribute GetDropTp(SpriteRes.ResType tp)
    {
        E_HeroAttribute value = E_HeroAttribute.Gold;
        switch (tp)
        {
            case SpriteRes.ResType.Gold:
                value = E_HeroAttribute.Gold;
                break;
            case SpriteRes.ResType.Gem:
                value = E_HeroAttribute.Diamond;
                break;
            case SpriteRes.ResType.Reborn:
                value = E_HeroAttribute.RebornCoin;
                break;
            default:
                break;
        }
        return value;
    }


    // pop message
    public void KMDebug()
    {
        Debug.Log(" ---------KMDebug----------", gameObject);
    }

    // for editor function
    public void KMEditor()
    {
        Debug.Log(" ---------KMEditor----------", gameObject);
    }
}
