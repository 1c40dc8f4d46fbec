/*
 * Builds one configured shop box from its table row and rolls what it yields when opened. The
 * constructor reads the row for its id, parses the weights that decide how many role kinds drop,
 * rolls the coin and diamond amounts, and attaches a price model that reads the same id. Columns
 * named "a" plus the current step, which comes from ModelDropBox, hold both the box contents and
 * the price, so the two follow one step. GetDropRole combines the step's card totals per quality
 * tier with the player's unlocked roles, picks roles for each tier and spreads each tier's cards
 * over the picked roles.
 */
using LitJson;
using SonicBloom.Koreo;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using ZenveRix;


public class ModelShopBoxContent : ModelBase<StaticShopBoxContent>
{
    /// <summary>
    /// Rebuilt by every GetDropRole call and shared by all boxes, so it only ever holds the text of
    /// the latest roll.
    /// </summary>
    public static string LogInfo;
    public ModelShopBoxContent(int id)
    {
        // Must run first: every GetStr, GetInt and GetFloat below reads the row chosen here.
        SetTemplateID(id);

        // The "srare" column is a comma list of weights, one per count from smin to smax; e.g.
        // "1,2,1" weights three counts.
        string odd = GetStr("srare");
        string[] arrOdds = odd.Split(',');
        odds = new float[arrOdds.Length];
        for (int i = 0; i < arrOdds.Length; i++)
        {
            odds[i] = float.Parse(arrOdds[i]);
        }

        ReInitMoney();

        // The price model takes this box's template id, so a price row must exist under the same
        // id.
        modelPrice = new ModelShopBoxPrice(this);
    }

    public string Name{ get { return GetStr("name"); } }
    public string ResName{ get { return GetStr("iconres"); } }

    public bool isOnSale{ get { return GetInt("onsale") == 0 ? false : true; } }

    public string FxNmae{ get { return GetStr("fxres"); } }

    public BasicValue coin{ get; private set; }
    public BasicValue diamond{ get; private set; }

    int smin{ get { return GetInt("smin"); } }

    int smax{ get { return GetInt("smax"); } }

    public float[] odds{ get; private set; }

    public int q1max{ get { return GetInt("q1max"); } }

    public int q2min{ get { return GetInt("q2min"); } }

    public int q2max{ get { return GetInt("q2max"); } }

    #region 红光掉落概率数据
    /// <summary>
    /// Table values are percentages; e.g. 25 becomes 0.25.
    /// </summary>
    public float rare1 { get { return GetFloat("rare1") / 100; } }
    public float r1reduce { get { return GetFloat("r1reduce") / 100; } }
    public float rare2 { get { return GetFloat("rare2") / 100; } }
    public float r2reduce { get { return GetFloat("r2reduce") / 100; } }
    #endregion

    #region 价格数据

    public ModelShopBoxPrice modelPrice{ get; private set; }

    #endregion

    /// <summary>
    /// 礼包中总共的角色数量
    /// </summary>
    public int sumRoleCount{ get { return GetCurContent().sum; } }
    /// <summary>
    /// 礼包开出的时候需要稀有角色数量
    /// </summary>
    public int needRoleCount{ get { return GetCurContent().needCount; } }
    /// <summary>
    /// 礼包开出的时候需要超稀有角色数量
    /// </summary>
    public int needHighRoleCount{ get { return GetCurContent().needHighCount; } }

    /// <summary>
    /// Rerolls both amounts and replaces the earlier values, including anything added through
    /// AddToCoin.
    /// </summary>
    public void ReInitMoney()
    {
        // Diamonds appear only when the roll against the "rdiamond" value succeeds; otherwise the
        // amount is zero.
        if (KMTools.OddsByFloat(GetFloat("rdiamond")))
        {
            string newDiamond = GetStr("diamond");
            if (newDiamond.Contains(","))
            {
                string[] newArr = newDiamond.Split(',');
                // Unity's integer Random.Range excludes its maximum, so the +1 makes the upper
                // bound reachable; "5,10" yields 5 to 10.
                diamond = new BasicValue(UnityEngine.Random.Range(int.Parse(newArr[0]), int.Parse(newArr[1]) + 1));
            }
            else
            {
                diamond = new BasicValue(GetStr("diamond"));
            }
        }
        else
        {
            diamond = new BasicValue(0);
        }


        // The "coin" column has the form base|low,high. The float Random.Range includes both ends,
        // so "50|0,10" gives 50 to 60, then divided by 100 to 0.5 to 0.6 times the level coin
        // drop.
        string strCoin = GetStr("coin");
        string[] arrCoin = strCoin.Split('|');
        float fNum = float.Parse(arrCoin[0]);
        string[] arrNum = arrCoin[1].Split(',');
        float fa = float.Parse(arrNum[0]);
        float fb = float.Parse(arrNum[1]);
        fNum += UnityEngine.Random.Range(fa, fb);
        fNum /= 100;
        coin = LocalInt<LevelData, E_LevelData>.instance.GetCoinDropByBossLevel5() * fNum;
    }

    /// <summary>
    /// Comes from ModelDropBox, so the contents and the price model read the same step.
    /// </summary>
    public int GetStep()
    {
        return ModelDropBox.GetStep();
    }

    /// <summary>
    /// Parses the "a"+step column anew on each call; e.g. step 3 reads "a3". The role count
    /// properties above call this on every access.
    /// </summary>
    public DropBox_StepContent GetCurContent()
    {
        string conInfo = GetStr("a" + GetStep());
        return new DropBox_StepContent(conInfo, true);
    }

    public Dictionary<int, int> GetDropContent()
    {
        // Returns card totals keyed by tier 1 to 3, as GetDropRole indexes them; the rare chances
        // and reductions are handed on to ModelDropBox.
        return ModelDropBox.GetDropContent(GetCurContent(), rare1, rare2, r1reduce, r2reduce);
    }

    /// <summary>
    /// Returns role to card count. The number of distinct roles is drawn from the weights; tier 1
    /// and tier 2 kinds are drawn within their limits, tier 3 takes the remaining kinds, and each
    /// tier's card total is split over its picked roles.
    /// </summary>
    public Dictionary<ModelRole, int> GetDropRole()
    {
        List<ModelRole> unlockRoles1;
        List<ModelRole> unlockRoles2;
        List<ModelRole> unlockRoles3;
        GetOutUnlockRolesByQua(out unlockRoles1, out unlockRoles2, out unlockRoles3);

        int oddResult = KMTools.Odds(odds); // 决定随机数量
        // Maps a weight index to a count; e.g. smin 3 and smax 5 give [3,4,5], and index 1 means 4
        // kinds.
        int[] arrInt = new int[smax - smin + 1];
        for (int i = 0; i < arrInt.Length; i++)
        {
            arrInt[i] = smin + i;
        }

        // An index past the range falls back to index 0, that is smin kinds.
        if (oddResult >= arrInt.Length)
        {
            Debug.LogError("数组超出上限：" + oddResult + " 总长度为 " + arrInt.Length + " 请检查表格");
            oddResult = 0;
        }

        int num = arrInt[oddResult];
        // Inclusive q2min to q2max, capped by how many tier 2 roles are unlocked.
        int r2num = UnityEngine.Random.Range(q2min, q2max + 1);
        if (r2num > unlockRoles2.Count)
        {
            r2num = unlockRoles2.Count;
        }

        int r1num = 0;

        Dictionary<int, int> dictContent = GetDropContent();
        if (dictContent[1] > 0)
        {
            Debug.Log("有龙凤卡");
            // With no unlocked tier 1 roles, the tier 1 cards move to tier 2; r2num was drawn
            // earlier and is not redrawn.
            if (unlockRoles1.Count == 0)
            {
                dictContent[2] += dictContent[1];
                dictContent[1] = 0;
                Debug.Log("龙凤的解锁卡为0，变为普通卡");
            }
            else
            {
                // From 1 to q1max kinds, never more kinds than tier 1 has cards.
                r1num = UnityEngine.Random.Range(1, q1max + 1);
                if (r1num > dictContent[1])
                {
                    r1num = dictContent[1];
                }
            }
        }

        // Tier 3 gets the kinds left over; e.g. num 4, r2num 2 and r1num 1 leave 1. It can reach
        // zero or below, which is only logged.
        int r3num = num - r1num - r2num;

        if (r3num <= 0)
        {
            Debug.Log("普通卡q1的种类为0  sum ：　" + num + "  q2: " + r2num + "  q1: " + r1num);
        }

        List<ModelRole> cardRole1 = new List<ModelRole>();
        List<ModelRole> cardRole2 = new List<ModelRole>();
        List<ModelRole> cardRole3 = new List<ModelRole>();

        // A tier with no cards gets no roles and so no entries in the result.
        if (dictContent[1] > 0)
        {
            GetRefListRoleByCount(ref cardRole1, unlockRoles1, r1num);
        }

        if (dictContent[2] > 0)
        {
            GetRefListRoleByCount(ref cardRole2, unlockRoles2, r2num);
        }

        if (dictContent[3] > 0)
        {
            GetRefListRoleByCountFormRule(ref cardRole3, unlockRoles3, r3num);
        }


        // Diagnostic text only; the returned result does not depend on it.
        LogInfo = "当前宝箱ID " + templateID + " 名字" + Name;

        LogInfo += "\n当前随机到的卡片种数为" + num;

        List<ModelRole> list = unlockRoles1;
        LogInfo += "\n当前解锁的龙凤人物有" + list.Count + "个";
        for (int i = 0; i < list.Count; i++)
        {
            LogInfo += list[i].templateID + "-" + list[i].roleName + " | ";
        }

        list = unlockRoles2;
        LogInfo += "\n当前解锁的精锐人物有" + list.Count + "个";
        for (int i = 0; i < list.Count; i++)
        {
            LogInfo += list[i].templateID + "-" + list[i].roleName + " | ";
        }

        list = unlockRoles3;
        LogInfo += "\n当前解锁的普通人物有" + list.Count + "个";
        for (int i = 0; i < list.Count; i++)
        {
            LogInfo += list[i].templateID + "-" + list[i].roleName + " | ";
        }

        LogInfo += "\n品质对应的角色总数：" + sumRoleCount + "\t精锐保底数" + needRoleCount + "\n";

        LogInfo += "限制的龙凤最大种数" + r1num + " 精锐最大种数" + r2num + " 普通最大种数" + r3num;

        List<int> listRoleCount1 = new List<int>();
        List<int> listRoleCount2 = new List<int>();
        List<int> listRoleCount3 = new List<int>();

        // Splits each tier's card total over its picked roles, one entry per role, read back by
        // index below.
        if (cardRole1.Count > 0)
        {
            KMTools.SubsectionInt(ref listRoleCount1, dictContent[1], cardRole1.Count);
        }
        if (cardRole2.Count > 0)
        {
            KMTools.SubsectionInt(ref listRoleCount2, dictContent[2], cardRole2.Count);
        }
        if (cardRole3.Count > 0)
        {
            KMTools.SubsectionInt(ref listRoleCount3, dictContent[3], cardRole3.Count);
        }

        Dictionary<ModelRole, int> dictRoles = new Dictionary<ModelRole, int>();

        // Add rejects a duplicate key, so a role may be picked in only one tier.
        for (int i = 0; i < cardRole1.Count; i++)
        {
            dictRoles.Add(cardRole1[i], listRoleCount1[i]);
        }
        for (int i = 0; i < cardRole2.Count; i++)
        {
            dictRoles.Add(cardRole2[i], listRoleCount2[i]);
        }
        for (int i = 0; i < cardRole3.Count; i++)
        {
            dictRoles.Add(cardRole3[i], listRoleCount3[i]);
        }

        LogInfo += "\n最终分配结果：";
        for (int i = 0; i < cardRole1.Count; i++)
        {
            LogInfo += "\n\t龙凤 - " + cardRole1[i].roleName + "数量：" + listRoleCount1[i];
        }
        for (int i = 0; i < cardRole2.Count; i++)
        {
            LogInfo += "\n\t精锐 - " + cardRole2[i].roleName + "数量：" + listRoleCount2[i];
        }
        for (int i = 0; i < cardRole3.Count; i++)
        {
            LogInfo += "\n\t普通 - " + cardRole3[i].roleName + "数量：" + listRoleCount3[i];
        }

        Debug.Log(LogInfo);

        return dictRoles;
    }

    public void GetOutUnlockRolesByQua(out List<ModelRole> unlockRoles1, out List<ModelRole> unlockRoles2, out List<ModelRole> unlockRoles3)
    {
        ModelDropBox.GetOutUnlockRolesByQua(out unlockRoles1,out unlockRoles2,out unlockRoles3);
    }

    public void GetRefListRoleByCount(ref List<ModelRole> list, List<ModelRole> allList, int count)
    {
        ModelDropBox.GetRefListRoleByCount(ref list,allList,count);
    }

    public void GetRefListRoleByCountFormRule(ref List<ModelRole> list, List<ModelRole> allList, int count)
    {
        ModelDropBox.GetRefListRoleByCountFormRule(ref list, allList, count);
    }

    /// <summary>
    /// The sum lasts only until the next ReInitMoney, which overwrites coin.
    /// </summary>
    public void AddToCoin(BasicValue c)
    {
        coin += c;
    }
}

public class StaticShopBoxPrice : StaticJson<StaticShopBoxPrice>
{
    
}

/// <summary>
/// Price side of a shop box: reads the row with the box's id, in column "a" plus the box's current
/// step.
/// </summary>
public class ModelShopBoxPrice : ModelBase<StaticShopBoxPrice>
{
    ModelShopBoxContent modelContent;
    public ModelShopBoxPrice(ModelShopBoxContent model)
    {
        modelContent = model;
        SetTemplateID(modelContent.templateID);
    }

    public BasicValue price
    {
        get 
        {
            // The step is read at each access, so the price follows the box's step; e.g. step 2
            // reads "a2".
            int step = modelContent.GetStep();
            return new BasicValue(GetStr("a" + step));
        }
    }

    public int IntPrice
    {
        get
        {
            int step = modelContent.GetStep();
            return GetInt("a" + step);
        }
    }
}
