/*
 * Fetches announcements from the LeanCloud "Notice" class and merges them into NoticeData. Start
 * waits for player data and the finished guide, then runs a single query for notices updated since
 * the stored sync time. The callback only stores results and sets needUpdate. Update then passes
 * each notice to RefreshNotice and stamps the sync time.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using ZenveRix;
using LeanCloud;

public class NoticeManager : Singleton<NoticeManager>
{

    public const string Class_Name = "Notice";
    private bool needUpdate;

    public List<AVObject> list = new List<AVObject>();

    void Start()
    {
        StartCoroutine(WaitForUpdate());
    }

    /// <summary>
    /// 等待依赖的数据更新完成.
    /// </summary>
    IEnumerator WaitForUpdate()
    {
        while (!AV_Manager.hasPlayerData || !LocalInt<GuideData, ED_Guide>.instance.IsFinishAll())
        {
            yield return null;
        }
        Refresh();
    }

    private void Refresh()
    {
        var q = new AVQuery<AVObject>(Class_Name);
        //设置时间查询
        string date = LocalString<NoticeData, ED_Notice>.instance.lastUpdateTime;
        if (!string.IsNullOrEmpty(date))
        {
            DateTime time = TimeManager.GetDateTime(LocalString<NoticeData, ED_Notice>.instance.lastUpdateTime);
            q = q.WhereGreaterThan("updatedAt", time);
        }

        q.FindAsync().ContinueWith(t =>
        {
            if (t.IsCanceled || t.IsFaulted) Debug.Log("寻找失败" + t.Exception);
            else
            {
                // Results replace the list, and an empty result leaves needUpdate off.
                list = new List<AVObject>();

                foreach (AVObject ac in t.Result)
                {
                    list.Add(ac);
                }
                if (list.Count > 0)
                {
                    needUpdate = true;
                }
            }
        });
    }

    void Update()
    {
        if (needUpdate)
        {
            for (int i = 0; i < list.Count; i++)
            {
                AVObject obj = list[i];
                // RefreshNotice matches by ObjectId, so a changed notice overwrites its stored
                // copy. The (bool) cast needs isPop to hold a boolean.
                LocalString<NoticeData, ED_Notice>.instance.RefreshNotice(
                    obj.ObjectId,
                    obj["title"].ToString(),
                    obj["desc"].ToString(),
                    obj["image"].ToString(),
                    (bool)obj["isPop"]);

                // Restamped on every pass, so after the loop it holds the time of this merge.
                LocalString<NoticeData, ED_Notice>.instance.SetData(ED_Notice.LastUpdateTime, TimeManager.GetCurTime().ToString());
            }
            // Cleared after the loop so each fetch is merged only once.
            needUpdate = false;

            if (Application.isEditor)
            {
                Debug.Log("从网络下载了公告数 " + list.Count);
            }
        }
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
