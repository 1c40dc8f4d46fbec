/*
 * Keeps the list of announcements in local string storage. LoadData parses the stored Info entry
 * into NoticeInfo objects, and SaveData writes them back with records joined by '|' and fields by
 * '@'. RefreshNotice and Look change the list and raise the static eventOnRefresh for listeners.
 */
using System.Collections.Generic;
using ZenveRix;

public class NoticeData : LocalString<NoticeData, ED_Notice>
{
    public delegate void DelOnRefresh();
    public static DelOnRefresh eventOnRefresh;

    public List<NoticeInfo> list = new List<NoticeInfo>();

    public string lastUpdateTime { get { return this.GetData(ED_Notice.LastUpdateTime); } }

    /// <summary>
    /// Matches on id. A known notice keeps its place and looked state and only gets new text, image
    /// and pop flag, while an unknown id is appended. Either way listeners are told once.
    /// </summary>
    public void RefreshNotice(string id, string t, string d, string url, bool isPop)
    {
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].id == id)
            {
                list[i].Refresh(t, d, url, isPop);
                EventRefresh();
                return;
            }
        }
        NoticeInfo ni = new NoticeInfo(id, t, d, url, isPop);
        list.Add(ni);
        EventRefresh();
    }

    void EventRefresh()
    {
        if (eventOnRefresh != null)
        {
            eventOnRefresh();
        }
    }

    public override void LoadData()
    {
        base.LoadData();

        string infos = GetData(ED_Notice.Info);
        // An empty entry leaves the list as it is; otherwise each '|'-separated record is parsed
        // and appended.
        if (!string.IsNullOrEmpty(infos))
        {
            string[] temp = infos.Split('|');

            for (int i = 0; i < temp.Length; i++)
            {
                NoticeInfo ni = new NoticeInfo(temp[i]);
                list.Add(ni);
            }
        }
    }

    public override string SaveData()
    {
        string infos = string.Empty;
        // The separator goes only between records, so two notices give "A|B" and an empty list
        // saves an empty string.
        for (int i = 0; i < list.Count; i++)
        {
            infos += list[i].ToSaveStr();
            if (i != list.Count - 1)
            {
                infos += "|";
            }
        }
        SetData(ED_Notice.Info, infos);
        return base.SaveData();
    }

    /// <summary>
    /// True if any notice has not been opened; an empty list gives false.
    /// </summary>
    public bool HasUnread()
    {
        for (int i = 0; i < list.Count; i++)
        {
            if (!list[i].isLooked)
            {
                return true;
            }
        }

        return false;
    }

    public void Look(NoticeInfo ni)
    {
        ni.OnLook();
        EventRefresh();
    }

    public override void ClearData()
    {
        base.ClearData();
        // The list lives apart from the base class data, so it is emptied here as well.
        list.Clear();
    }
}
