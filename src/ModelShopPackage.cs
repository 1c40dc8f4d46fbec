/*
 * Shop gift packs, one model per row of the pack table, built when that table loads. A pack may
 * link to a shop box (Boxid over 160000) or a static drop box (over 150000), which decide its
 * contents. For role packs Init picks the featured role before OpenGift runs; OpenGift fills
 * dictRole and dictMoney, which the caller then pays out. Properties read the row on each access,
 * with several rules keyed on the template id, while CanRefresh, KeepSecond and GetHasTime decide
 * whether a pack may join the pool and how long it stays.
 */
using LitJson;
using SonicBloom.Koreo;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using ZenveRix;

/// <summary>
/// 商店礼包静态数据
/// </summary>
public class StaticShopPackage : StaticJson<StaticShopPackage>
{
    public List<ModelShopPackage> listModel = new List<ModelShopPackage>();
    /// <summary>
    /// Builds one model per id in allID order after the base read; the manager's pool loops start
    /// at index 1 of this list.
    /// </summary>
    protected override void ReadData()
    {
        base.ReadData();
        for (int i = 0; i < allID.Length; i++)
        {
            listModel.Add(new ModelShopPackage(allID[i]));
        }
    }

    /// <summary>
    /// Linear search by template id; returns null when no pack has it.
    /// </summary>
    public ModelShopPackage GetModel(int id)
    {
        for (int i = 0; i < listModel.Count; i++)
        {
            if(id == listModel[i].templateID)
            {
                return listModel[i];
            }
        }
        return null;
    }

    public ModelShopPackage GetRandomModel()
    {
        // Unity's integer Random.Range excludes the maximum, so the index runs from 1 to Count-1
        // and index 0 is never picked.
        return listModel[UnityEngine.Random.Range(1,listModel.Count)];
    }
}

public class ModelShopPackage: ModelBase<StaticShopPackage>
{
    #region 临时变量
    public ModelDropStaticBox modelStaticBox;
    public ModelShopBoxContent modelShopBox;
    public ModelRole modelRole;
    /// <summary>
    /// Filled by OpenGift and read by the manager right after it; cleared at each open.
    /// </summary>
    public Dictionary<ModelRole, int> dictRole = new Dictionary<ModelRole, int>();
    public Dictionary<SpriteRes.ResType, string> dictMoney = new Dictionary<SpriteRes.ResType, string>();
    #endregion

    /// <summary>
    /// Boxid above 160000 links a shop box, 150001 to 160000 a static drop box, and anything lower
    /// links neither. This runs while the pack table loads, so the box tables are fetched then.
    /// </summary>
    public ModelShopPackage(int id)
    {
        SetTemplateID(id);
        if(BoxId > 160000)
        {
            modelShopBox = StaticShopBoxContent.Instance().GetModel(BoxId);
        }
        else if(BoxId > 150000)
        {
            modelStaticBox = StaticDropStaticBox.Instance().GetModel(BoxId);
        }
    }

    #region 表格数据

    public int ShowType { get { return GetInt("showType"); } }

    public bool ShowBox { get { return GetInt("showBox") == 0 ? false : true; } }

    public string Name 
    { 
        get 
        {
            string name = GetStr("Name");
            // Ids 11 to 16 put the featured role's name in place of "/s", so Init must have set
            // modelRole first.
            if (templateID > 10 && templateID < 17)
            {
                name = name.Replace("/s", modelRole.roleName);
            }
            return name;
        } 
    }

    string TextAfter { get { return GetStr("Text1"); } }

    string TextBack { get { return GetStr("Text2"); } }

    /// <summary>
    /// 文本描述
    /// </summary>
    public string TextDesc
    {
        get
        {
            // Ids 2 to 9 switch to the second text once the store's IsLastRefreshed value is
            // non-zero.
            if (templateID > 1 && templateID < 10 && LocalString<ShopGiftData, ED_ShopGift>.instance.GetInt(ED_ShopGift.IsLastRefreshed) != 0)
            {
                return TextBack;
            }
            return TextAfter;
        }
    }

    public string Info { get { return GetStr("Info"); } }

    public int PackageType { get { return GetInt("Type"); } }

    public int CashType { get { return GetInt("CashType"); } }

    public int CashValue 
    { 
        get
        {
            // Ids 11 and 12 take their price from the linked shop box at its current step, not
            // from the Cash column.
            if(templateID == 11 || templateID == 12)
            {
                return modelShopBox.modelPrice.IntPrice;
            }
            return GetInt("Cash"); 
        } 
    }

    public string CashValueText
    {
        get
        {
            string text = string.Empty;
            // Only CashType 1 gets the currency sign; e.g. 30 shows as "¥30", any other type as
            // "30".
            if(CashType == 1)
            {
                text += "¥";
            }
            return text + CashValue;
        }
    }

    int BoxId { get { return GetInt("Boxid"); } }

    /// <summary>
    /// 礼包中金币数量
    /// </summary>
    public BasicValue bvCoin 
    { 
        get
        {
            int coin = GetInt("Coin");
            // A zero Coin column gives zero without reading level data; otherwise the result is
            // the level coin drop times the column, e.g. 3 gives three times it.
            if (coin == 0) { return new BasicValue(0); }
            return LocalInt<LevelData, E_LevelData>.instance.GetCoinDropByBossLevel5() * coin; 
        } 
    }

    /// <summary>
    /// 礼包中钻石区间量
    /// </summary>
    public BasicValue bvDiamond { get { return new BasicValue(GetInt("Diamond")); } }

    public int Rare { get { return GetInt("Rare"); } }

    public int BuyCount { get { return GetInt("Count"); } }

    /// <summary>
    /// 与购买次数相关  周礼包使用
    /// </summary>
    public bool CanBuy 
    { 
        get
        {
            // A non-zero CanBuy column always allows buying. With a zero column, id 1 stays
            // buyable until the first gift is recorded as taken, and every other id is not
            // buyable.
            bool can = GetInt("CanBuy") == 0 ? false : true;
            if(!can)
            {
                if(templateID == 1)
                {
                    if (LocalString<ShopGiftData, ED_ShopGift>.instance.IsGetFirstGift())
                    {
                        return false;
                    }
                    return true;
                }
                else if(templateID < 10 && templateID > 1)
                {
                    return false;
                }
            }
            return can;
        } 
    }

    int NextId { get { return GetInt("After"); } }
    public ModelShopPackage nextModel
    {
        get
        {
            // Zero in the "After" column means no successor; an id not in the table also yields
            // null through GetModel.
            if(NextId != 0)
            {
                return StaticShopPackage.Instance().GetModel(NextId);
            }
            return null;
        }
    }

    /// <summary>
    /// 时间系数
    /// </summary>
    float Time { get { return GetFloat("Time"); } }

    /// <summary>
    /// 保留时间
    /// </summary>
    public float KeepSecond
    {
        get
        {
            // Time is a multiplier of the global shopGift_time value.
            return Time * GlobalParms.GetInt("shopGift_time");
        }
    }
    public int GetHasTime(string startTime)
    {
        // Seconds left since startTime, truncated and floored at 0; e.g. KeepSecond 7200 with
        // 7000.5 seconds elapsed gives 199.
        double diffSec = TimeManager.GetDiffTimeSecond(startTime);
        int resultSec = (int)(KeepSecond - diffSec);
        if (resultSec < 0) { resultSec = 0; }
        return resultSec;
    }

    float Cold {  get { return GetFloat("Cold"); } }
    /// <summary>
    /// 是否能刷新
    /// </summary>
    public bool CanRefresh
    {
        get
        {
            // Packs that cannot be bought, and type 2 packs, never refresh.
            if (!CanBuy) { return false; }
            if(PackageType == 2) { return false; }
            // The store key is built from the id, e.g. RefreshTimeId5, and must exist as an
            // ED_ShopGift member.
            string key = "RefreshTimeId" + templateID;
            ED_ShopGift eKey = KMTools.StringToEnum<ED_ShopGift>(key);
            string refreshTime = LocalString<ShopGiftData, ED_ShopGift>.instance.GetData(eKey);
            // No stored time, or "0", is treated as no cooldown.
            if (refreshTime == string.Empty)
            {
                refreshTime = "0";
            }
            if (refreshTime == "0")
            {
                return true;
            }
            DateTime dTime = TimeManager.GetDateTime(refreshTime);
            // Cold is in days; e.g. 1.5 adds 129600 seconds before the pack may return.
            dTime = dTime.Add(new TimeSpan(0, 0, (int)(Cold * 86400f)));
            if (dTime > TimeManager.nowTime)
            {
                return false;
            }
            return true;
        }
    }

    public int RoleCount
    {
        get
        {
            // Id 10 gives one card; 11 a quarter and 12 two thirds of the box's role total, both
            // rounded down, so a total of 10 gives 2 and 6. Ids above 12 use the static box's
            // count for slot 1; anything else gives 1.
            if(templateID == 10)
            {
                return 1;
            }
            else if(templateID == 11)
            {
                // 向下取整
                return Mathf.FloorToInt(modelShopBox.sumRoleCount / 4f);
            }
            else if(templateID == 12)
            {
                // The multiply is done in integers before the division by 3f.
                return Mathf.FloorToInt(modelShopBox.sumRoleCount * 2 / 3f);
            }
            else if(templateID > 12)
            {
                if(modelStaticBox != null)
                {
                    return modelStaticBox.GetCount(1);
                }
            }
            return 1;
        }
    }
    #endregion

    /// <summary>
    /// A roleId of 0 picks a new featured role; a non-zero id restores a saved one. Only ids 10 to
    /// 16 are role packs, and the rest leave modelRole untouched.
    /// </summary>
    public void Init(int roleId = 0)
    {
        // groupId  1为龙凤堡  2为感叹号  3为精锐堡  4为普通堡垒
        bool useModel = true;
        int groupId = 1;
        if (templateID == 10)
        {
            groupId = 1;
        }
        else if (templateID == 11)
        {
            groupId = 3;
        }
        // 堡垒礼包中的角色
        else if (templateID > 11 && templateID < 17)
        {
            groupId = 2;
        }
        else
        {
            useModel = false;
        }

        if (useModel)
        {
            if(roleId == 0)
            {
                List<ModelRole> listRole = LocalString<RoleData, ED_Role>.instance.GetRoles(groupId);
                // With an empty group the method logs and returns, leaving modelRole as it was and
                // the static box not initialised.
                if (listRole.Count > 0)
                {
                    if (groupId == 1)
                    {
                        // Group 1 is picked uniformly; other groups go through ModelDropBox's
                        // rule-based pick of one role.
                        modelRole = listRole[UnityEngine.Random.Range(0, listRole.Count)];
                    }
                    else
                    {
                        List<ModelRole> getList = new List<ModelRole>();
                        ModelDropBox.GetRefListRoleByCountFormRule(ref getList, listRole, 1);
                        modelRole = getList[0];
                    }
                    Debug.Log("设置了角色： " + modelRole.roleName);
                }
                else
                {
                    Debug.Log("数组为空了!!!!" + templateID);
                    return;
                }
            }
            else
            {
                modelRole = LocalString<RoleData, ED_Role>.instance.GetRole(roleId);
            }

            // Ids 13 to 16 feed the chosen role into their static box.
            if (templateID > 12 && templateID < 17)
            {
                modelStaticBox.Init(modelRole.templateID, 0, 0);
            }
        }
    }

    public void OpenGift()
    {
        // Results of an earlier open are dropped first.
        dictRole.Clear();
        dictMoney.Clear();

        if (PackageType == 1)
        {
            // Type 1 yields only the static box's slot 1 role and count.
            dictRole.Add(modelStaticBox.GetRole(1), modelStaticBox.GetCount(1));
        }
        else if (PackageType == 2)
        {
            SetToShopBox();
        }
        else
        {
            //保底机制
            if(modelRole != null)
            {
                // With a shop box the roll is kept if it already gives the featured role at least
                // RoleCount cards; otherwise SetDictRole reshapes it so the role gets exactly
                // RoleCount.
                if(BoxId > 160000)
                {
                    modelShopBox.ReInitMoney();
                    Dictionary<ModelRole, int> dictBoxQua = modelShopBox.GetDropRole();
                    if(modelShopBox.coin > new BasicValue(0))
                    {
                        // Money is stored as text and only when above zero.
                        dictMoney.Add(SpriteRes.ResType.Gold, modelShopBox.coin.ToString());
                    }
                    if(modelShopBox.diamond > new BasicValue(0))
                    {
                        dictMoney.Add(SpriteRes.ResType.Gem, modelShopBox.diamond.ToString());
                    }

                    if (dictBoxQua.ContainsKey(modelRole) && dictBoxQua[modelRole] >= RoleCount)
                    {
                        dictRole = dictBoxQua;
                    }
                    else
                    {
                        dictRole = SetDictRole(dictBoxQua);
                    }
                }
                else
                {
                    // Without a shop box the pack yields only the featured role.
                    dictRole.Add(modelRole, RoleCount);
                }
                Debug.Log("实例礼包参数 得到的角色的总数量 " + dictRole.Count);
            }
            else if(modelShopBox != null)
            {
                // Packs without a featured role fall back to a plain box roll.
                SetToShopBox();
            }
        }
    }

    /// <summary>
    /// Rerolls money, replaces dictRole with a fresh roll and records non-zero coin and diamond.
    /// dictMoney must be cleared beforehand, since Add rejects an existing key.
    /// </summary>
    void SetToShopBox()
    {
        modelShopBox.ReInitMoney();
        dictRole = modelShopBox.GetDropRole();
        if (modelShopBox.coin > new BasicValue(0))
        {
            dictMoney.Add(SpriteRes.ResType.Gold, modelShopBox.coin.ToString());
        }
        if (modelShopBox.diamond > new BasicValue(0))
        {
            dictMoney.Add(SpriteRes.ResType.Gem, modelShopBox.diamond.ToString());
        }
    }

    /// <summary>
    /// Mutates and returns the given dictionary so the featured role ends with exactly RoleCount
    /// cards, taking the shortfall from the other roles in proportion to their counts. E.g.
    /// RoleCount 3 and {A:5, B:5}: each loses ceil(1.5)=2, A gets the 1 extra back, leaving A 4, B
    /// 3 and the role 3.
    /// </summary>
    Dictionary<ModelRole, int> SetDictRole(Dictionary<ModelRole, int> dict)
    {
        int roleNum = 0;
        int total = RoleCount;
        // Cards the role already had count toward its target, so only the shortfall is taken from
        // the others.
        if (dict.ContainsKey(modelRole))
        {
            total = RoleCount - dict[modelRole];
            roleNum = dict[modelRole];
            dict.Remove(modelRole);
        }

        int[] countAll = new int[dict.Count];
        int sumAll = 0;
        int n = 0;
        foreach (var item in dict)
        {
            countAll[n] = item.Value;
            sumAll += item.Value;
            n++;
        }

        int sub = 0;
        n = 0;

        List<ModelRole> listRole = new List<ModelRole>();

        foreach (var item in dict.Keys)
        {
            listRole.Add(item);
        }
        for (int i = 0; i < listRole.Count; i++)
        {
            // Roles with one card or fewer keep them; the rest lose their share rounded up and can
            // drop to zero while staying in the dictionary.
            if (dict[listRole[i]] > 1)
            {
                float subNum = 1f * total * countAll[n] / sumAll;
                int sub2 = Mathf.CeilToInt(subNum);
                dict[listRole[i]] -= sub2;
                sub += sub2;
            }
            n++;
        }
        sub += roleNum;
        // Rounding up can take more than needed; the excess is given back once, to the first role
        // still above one card.
        if (sub > RoleCount)
        {
            for (int i = 0; i < listRole.Count; i++)
            {
                if (dict[listRole[i]] > 1)
                {
                    dict[listRole[i]] += sub - RoleCount;
                    break;
                }
            }
        }
        // Added after the loops so the role is not reduced along with the others.
        dict.Add(modelRole, RoleCount);

        return dict;
    }
}
