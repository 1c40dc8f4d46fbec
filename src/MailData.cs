/*
 * Keeps the player's mail as three in-memory lists built from one stored string: every mail, the
 * mails not deleted (inbox) and the mails not yet got (unread). LoadData and ExternalLoad rebuild
 * the lists from the GlobalMail value by splitting records on '|' and fields on '@'. SaveData
 * writes the lists back in the same format before the base save, so the two round-trip. OpenMail,
 * DelMail and ResetMail change a mail's flags and move it between the lists. allMails keeps
 * deleted mails so that their state is saved. The separate selfMail is never put into allMails, so
 * it is not saved.
 */
using System.Collections.Generic;
using UnityEngine;
using ZenveRix;

public class MailData:LocalString<MailData,ED_Mail>
{
    public MailInfo selfMail;
    public List<MailInfo> allMails = new List<MailInfo>();
    /// <summary>
    /// inboxMails and unReadMails hold the same MailInfo objects as allMails, so a flag change made
    /// through one list shows in all three.
    /// </summary>
    public List< MailInfo > inboxMails = new List<MailInfo>();
    public List< MailInfo > unReadMails = new List<MailInfo>();

    public string lastUpdateTime
    {
        get
        {
            return GetData(ED_Mail.LastUpdateTime);
        }
    }

    public override void LoadData()
    {
        base.LoadData();
        LoadMails();
    }

    private void LoadMails()
    {
        // Clearing first lets LoadMails run again after an external load without duplicating
        // entries.
        allMails.Clear();
        inboxMails.Clear();
        unReadMails.Clear();
        string str = GetData(ED_Mail.GlobalMail);
        // An empty or missing value leaves all three lists empty.
        if (!string.IsNullOrEmpty(str))
        {
            var finds = str.Split('|');
            for (int i = 0; i < finds.Length; i++)
            {
                var finds2 = finds[i].Split('@');
                // Each record must have six '@' fields; fewer throws on indexing. Title and text are
                // stored escaped.
                var info = new MailInfo(finds2[0]);
                info.InitContent(System.Uri.UnescapeDataString(finds2[1]),System.Uri.UnescapeDataString(finds2[2]),finds2[3]);
                int tmp_isGet = int.Parse(finds2[4]);
                int tmp_isDel = int.Parse(finds2[5]);
                info.SetState(tmp_isGet!=0,tmp_isDel!=0);
                allMails.Add(info);
                // A deleted mail stays in allMails so SaveData keeps it; for example, fields
                // ending "@1@1" give a read, deleted mail that is in neither inboxMails nor
                // unReadMails.
                if (!info.isDel)
                {
                    inboxMails.Add( info);
                }

                if (!info.isGet)
                {
                    unReadMails.Add( info);
                }
            }
        }
    }


    public override void ExternalLoad(string jsonText)
    {
        base.ExternalLoad(jsonText);
        LoadMails();
        // selfMail is dropped after an external load, and only SetSelfMail sets it again.
        selfMail = null;
    }

    public override string SaveData()
    {
        // Records are joined with '|' and no trailing separator, so three mails give "a|b|c". An
        // empty list stores an empty string, which LoadMails reads back as no mail.
        string content = string.Empty;
        for (int i = 0; i < allMails.Count; i++)
        {
            MailInfo item = allMails[i];
            content += item.ToSaveString();
            if (i!=allMails.Count-1)
            {
                content += '|';
            }
        }
        // The joined string must be set before base.SaveData so that the stored value includes it.
        SetData(ED_Mail.GlobalMail,content);
        return base.SaveData();
    }


    public bool HasMail(string id)
    {
        // Linear search over allMails, so deleted mails are found too; if ids repeat, the first
        // match wins.
        for (int i = 0; i < allMails.Count; i++)
        {
            if (allMails[i].mailId == id)
            {
                return true;
            }
        }
        return false;
    }


    public MailInfo GetMail(string id)
    {
        for (int i = 0; i < allMails.Count; i++)
        {
            if (allMails[i].mailId == id)
            {
                return allMails[i];
            }
        }

        return null;
    }

    public void AddMail(MailInfo  mail)
    {
        // There is no duplicate check. A new MailInfo starts with isGet and isDel false, which
        // matches its being placed in all three lists.
        allMails.Add(mail);
        inboxMails.Add(mail);
        unReadMails.Add(mail);
    }

    public void OpenMail(MailInfo mail)
    {
        // Opening sets isGet and clears isDel; of the lists, only unReadMails changes.
        mail.SetState(true,false);
        if (unReadMails.Contains(mail))
        {
            unReadMails.Remove(mail);
        }
    }

    public void DelMail(MailInfo mail)
    {
        // Deleting also marks the mail read, so it leaves unReadMails as well.
        mail.SetState(true,true);
        if (unReadMails.Contains(mail))
        {
            unReadMails.Remove(mail);
        }
        // The mail stays in allMails, so it is still saved, now with both flags set.
        if (inboxMails.Contains(mail))
        {
            inboxMails.Remove(mail);
        }
    }

    public void ResetMail(MailInfo mail)
    {
        if (mail==null)
        {
            return;
        }
        // Returns the mail to the unread, undeleted state; the Contains checks keep it from being
        // listed twice.
        mail.SetState(false,false);
        if (!inboxMails.Contains(mail))
        {
            inboxMails.Add(mail);
        }
        if (!unReadMails.Contains(mail))
        {
            unReadMails.Add(mail);
        }
    }

    /// <summary>
    /// 这是GM的个人邮件 不用每条内部存了
    /// </summary>
    /// <param name="json"></param>
    public void SetSelfMail( string json)
    {
        if (!string.IsNullOrEmpty(json))
        {

            // The self mail has an empty id and is kept outside allMails, so GetMail never finds
            // it and SaveData never writes it. Its json still goes through InitContent and is
            // parsed as an attachment.
            selfMail = new MailInfo(string.Empty);
            selfMail.InitContent("GM个人邮件","Hello，请查收 ",json);
        }
        else
        {
            selfMail = null;
        }
    }

    /// <summary>
    /// 可能还有没有读的邮件
    /// </summary>
    /// <returns></returns>
    public bool HasUnread()
    {
        return unReadMails.Count > 0;
    }

    public override void ClearData()
    {
        base.ClearData();
        allMails.Clear();
        inboxMails.Clear();
        unReadMails.Clear();
    }
}
