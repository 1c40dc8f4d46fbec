/*
 * Holds one mail's text, its raw attachment string and its read and deleted flags, and parses that
 * string into reward fields. InitContent splits the attachment on ',' into id:count pairs and
 * hands each pair to InitItem. InitItem sorts ids by range into money, a shop box or a role.
 * ToSaveString writes the fields back as six '@'-separated values that MailData splits again on
 * load.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 邮件数据
/// 需要储存的时候 拼接参数即可
/// 每封会是不同内容
/// 表示状态
/// </summary>
public class MailInfo
{
    public string mailId { get; private set; }
    public string title { get; private set; }
    public string desc { get; private set; }
    public string json
    {
        get; private set;
    }

    //物品附件都一样
    public ModelShopBoxContent modelShopBox;
    /// <summary>
    /// Filled by InitItem through Dictionary.Add, so a repeated money type or role id within one
    /// attachment throws.
    /// </summary>
    public Dictionary<ModelRole, int> dictRoles = new Dictionary<ModelRole, int>();
    public Dictionary<SpriteRes.ResType, int> dictMoney = new Dictionary<SpriteRes.ResType, int>();

    /// <summary>
    /// Set only for the Gold money type. GoldValue multiplies it by the drop value of the current
    /// level, so the gold shown follows the level at the moment it is read.
    /// </summary>
    private int GoldCount;
    public BasicValue GoldValue
    {
        get
        {
            return ModelEnemy.GetDrop(LevelData.GetLevelNum())
 * GoldCount;
        }

    }

    //是否已读
    public bool isGet { get; private set; }

    //是否已删除
    public bool isDel { get; private set; }

    public bool hasAward
    {
        // An attachment string of "0" counts as none, and a mail that is already got no longer has
        // an award.
        get { return !string.IsNullOrEmpty(json)&&json!="0"&&!isGet; }
    }

    public void SetState(bool isGet,bool isDel)
    {
        this.isDel = isDel;
        this.isGet = isGet;
    }

    public MailInfo(string id)
    {
        this.mailId = id;
    }

    public void InitContent(string title,string desc, string json)
    {
        this.title = title;
        this.desc = desc;
        this.json = json;
        //有数据时候再解析
        if (!string.IsNullOrEmpty(json)&&json!="0")
        {
            var finds = json.Split(',');
            //物品附件都一样
            if (finds.Length>0)
            {
                bool benull = false;
                for (int i = 0; i < finds.Length; i++)
                {
                    // Entries without ':' are skipped. An entry such as "100002:50" becomes
                    // InitItem(100002, 50), while "a:5" or "1:2:3" stop parsing and clear json.
                    if (finds[i].Contains(":"))
                    {
                        var tmp = finds[i].Split(':');
                        if (tmp.Length!=2)
                        {
                            benull = true;
                            break;
                        }

                        int tmp_configId = 0;
                        if (int.TryParse(tmp[0],out tmp_configId)==false)
                        {
                            benull = true;
                            break;
                        }
                       

                        int tmp_count = 0;
                        if (int.TryParse(tmp[1], out tmp_count) == false)
                        {
                            benull = true;
                            break;
                        }
                        InitItem(tmp_configId, int.Parse(tmp[1]));

                    }
                }

                // Clearing json on a bad entry makes hasAward false and makes ToSaveString store
                // an empty attachment.
                if (benull)
                {
                    this.json = string.Empty;
                }
            }
        }
      
    }

    private void InitItem(int id,int count)
    {
        //金钱是模板ID
        if (id<100001)
        {
            Debug.Log("the id is error!!");
            return;
        }

        // Ids 100001 to 100004 are cast straight to SpriteRes.ResType, so those enum values must
        // equal the ids; for example, 100003 with count 7 stores dictMoney[(ResType)100003] = 7.
        if (id < 100005)
        {
            var type = (SpriteRes.ResType) id;
            if (type == SpriteRes.ResType.Gold)
            {
                GoldCount = count;
            }

            dictMoney.Add(type,count);
            return;
        }
        /**
         * 道具是模板ID
         */
        var listShopContent = StaticJson<StaticShopBoxContent>.Instance().listModel;
        // Shop box templates are checked before roles, so an id present in both becomes the box.
        // Only one box is kept: a later box id replaces modelShopBox, and its count is not stored.
        for (int i = 0; i < listShopContent.Count; i++)
        {
            if (listShopContent[i].templateID == id)
            {
                modelShopBox = listShopContent[i];
                return;
            }
        }

        // Only roles already in openRoles are matched, and an id found nowhere is dropped without
        // a log.
        var allRoles = ZenveRix.LocalString<RoleData, ED_Role>.instance.openRoles ;
        for (int i = 0; i < allRoles.Count; i++)
        {
            if (allRoles[i].templateID == id)
            {
                dictRoles.Add(allRoles[i],count);
                return;
            }
        }

    }

    public string ToSaveString()
    {
        // Title and text are escaped, so a '@' or '|' in them stays inside its field.
        string target = mailId + "@" + Uri.EscapeDataString(title) + "@" + Uri.EscapeDataString(desc) + "@" + json + "@" + (isGet? 1:0 )+ "@" + (isDel ? 1 : 0);
        return target;
    }
}
