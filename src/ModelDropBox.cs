/*
 * Builds one drop box's contents from its template row: coin, diamond and reborn-coin rewards,
 * plus a set of roles mapped to card counts. The constructor parses the srare weights and, unless
 * the optional nothin roll hits, calls GetDropRole. GetDropRole sizes the drop from smin..smax,
 * splits cards across three qualities with GetDropContent, and picks distinct unlocked roles for
 * each quality. It then passes card totals to KMTools.SubsectionInt, and normal-quality roles go
 * through a count-weighted group picker fed by StaticDropOptimize. The static preOpenCoin is
 * rewritten by every construction and LogInfo by every GetDropRole run.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ZenveRix;
public class ModelDropBox : ModelBase<StaticDropBox>
{
    /// <summary>
    /// Upper bound for GetStep, so the step columns read run from a1 to a8.
    /// </summary>
    public const int MaxStep = 8;
    /// <summary>
    /// Text trace of the latest GetDropRole run, shared by all boxes.
    /// </summary>
    public static string LogInfo;

    /// <summary>
    /// When isClacDropRare is false the nothin chance is never rolled, so GetDropRole always runs;
    /// when it is true and the roll hits, dropRoles stays the empty dictionary from its
    /// initializer.
    /// </summary>
    public ModelDropBox(int id, bool isClacDropRare)
    {
        SetTemplateID(id);
        // srare is a comma-separated weight list that GetDropRole uses to choose a drop size; an
        // index outside 0..smax-smin is logged as an error and falls back to smin.
        string odd = GetStr("srare");
        string[] ss = odd.Split(',');
        odds = new float[ss.Length];
        for (int i = 0; i < ss.Length; i++)
        {
            odds[i] = float.Parse(ss[i]);
        }

        // Ids below 170003 take the current level's boss drop and also publish it through the
        // static preOpenCoin; later ids scale a level coin by a table percentage and reset
        // preOpenCoin to zero.
        if (id < 170003)
        {
            coin = ModelEnemy.GetBossDropDontCalc(LevelData.GetLevelNum());
            preOpenCoin = coin;
        }
        else
        {
            // Format is "base|min,max": with "120|0,30", coinF is 120 plus a float from 0 to 30,
            // divided by 100, giving 1.2 to 1.5 times GetCoinDropByBossLevel5.
            string coinStr = GetStr("coin");
            string[] coins = coinStr.Split('|');
            float coinF = float.Parse(coins[0]);
            string[] extraCoin = coins[1].Split(',');
            float minC = float.Parse(extraCoin[0]);
            float maxC = float.Parse(extraCoin[1]);
            coinF += UnityEngine.Random.Range(minC, maxC);
            coinF = coinF / 100;
            coin = LocalInt<LevelData, E_LevelData>.instance.GetCoinDropByBossLevel5() * coinF;
            preOpenCoin = new BasicValue(0);
        }

        // On a hit, a "min,max" value draws an integer from min to max inclusive, because the +1
        // offsets the exclusive upper bound of the int overload of Random.Range; "5,10" gives 5 to
        // 10. Any other value goes to BasicValue as text.
        if (KMTools.OddsByFloat(GetFloat("rdiamond")))
        {
            string diaStr = GetStr("diamond");
            if (diaStr.Contains(","))
            {
                string[] diaS = diaStr.Split(',');
                diamond = new BasicValue(UnityEngine.Random.Range(int.Parse(diaS[0]), int.Parse(diaS[1]) + 1));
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

        // Same chance-or-zero pattern as diamond, without range support.
        if (KMTools.OddsByFloat(GetFloat("rrebornc")))
        {
            rebornCoin = new BasicValue(GetStr("rebornc"));
        }
        else
        {
            rebornCoin = new BasicValue(0);
        }

        //根据概率判断是否有以下加成
        if (isClacDropRare && KMTools.OddsByFloat(nothin))
        {

        }
        else
        {
            //检查角色
            dropRoles = GetDropRole();
        }
    }

    public string Name
    {
        get
        {
            return GetStr("name");
        }
    }

    public string ResName
    {
        get
        {
            return GetStr("iconres");
        }
    }

    public string FxNmae
    {
        get
        {
            return GetStr("fxres");
        }
    }

    /// <summary>
    /// Set in the constructor and later raised only through AddToCoin.
    /// </summary>
    public BasicValue coin
    {
        get;
        private set;
    }

    public BasicValue diamond
    {
        get;
        private set;
    }

    public BasicValue rebornCoin
    {
        get;
        private set;
    }

    /// <summary>
    /// Static, so every box shares it and it reflects only the most recently constructed one.
    /// </summary>
    public static BasicValue preOpenCoin = new BasicValue(0);

    /// <summary>
    /// Chance of an empty role drop, rolled only when the constructor is asked to.
    /// </summary>
    public float nothin
    {
        get
        {
            return GetFloat("nothin");
        }
    }

    /// <summary>
    /// smin and smax are the inclusive bounds on how many distinct roles GetDropRole draws.
    /// </summary>
    public int smin
    {
        get
        {
            return GetInt("smin");
        }
    }

    public int smax
    {
        get
        {
            return GetInt("smax");
        }
    }

    //根据步骤升级计算当前随机种数
    public float[] odds
    {
        get;
        private set;
    }
    //7-12章概率
    public float rare1
    {
        // The table holds a percentage, so a value of 25 becomes 0.25.
        get
        {
            return GetFloat("rare1") / 100;
        }
    }

    /// <summary>
    /// Equal to rare1, so in GetDropContent the first quality-1 roll drops r1 straight to zero for
    /// the rest of that call.
    /// </summary>
    public float r1reduce
    {
        get
        {
            return rare1;
        }
    }

    public float rare2
    {
        get
        {
            return GetFloat("rare2") / 100;
        }
    }

    /// <summary>
    /// Percentage taken off r2 after each quality-2 roll, also divided by 100.
    /// </summary>
    public float r2reduce
    {
        get
        {
            return GetFloat("r2reduce") / 100;
        }
    }

    /// <summary>
    /// Number of unlocked floors per step in GetStep.
    /// </summary>
    public static int adda
    {
        get
        {
            return 3;
        }
    }

    /// <summary>
    /// Each read builds a fresh step content through GetCurContent, which re-rolls sum, so two
    /// reads can differ.
    /// </summary>
    public int sumRoleCount
    {
        get
        {
            return GetCurContent().sum;
        }
    }

    /// <summary>
    /// Always 0 here, since GetCurContent builds the non-shop form, which sets needCount to 0.
    /// </summary>
    public int needRoleCount
    {
        get
        {
            return GetCurContent().needCount;
        }
    }

    /// <summary>
    /// Step is 1 plus (floors - 1) / 3 with integer division, capped at 8: 3 floors give 1, 4 give
    /// 2, 7 give 3, and 30 give 10, capped to 8.
    /// </summary>
    public static int GetStep()
    {
        int step = 1;
        int curCount = LocalString<FloorData, E_Floor>.instance.highUnlockFloorCount;
        step += (curCount - 1) / adda;
        step = Mathf.Min(step, MaxStep);
        return step;
    }

    /// <summary>
    /// Reads the column for the current step and parses it as the non-shop "min,max" form, so sum
    /// is rolled anew on every call.
    /// </summary>
    public DropBox_StepContent GetCurContent()
    {
        string str = GetStr("a" + GetStep());
        return new DropBox_StepContent(str, false);
    }

    /// <summary>
    /// Instance form used by GetDropRole, feeding in this box's rarity values.
    /// </summary>
    private Dictionary<int, int> GetDropContent()
    {
        DropBox_StepContent content = GetCurContent();
        return GetDropContent(content, rare1, rare2, r1reduce, r2reduce);
    }
    /// <summary>
    /// 根据传入的q1 q2 q3的max值  以及概率 获得随机的卡牌数量
    /// </summary>
    public static Dictionary<int, int> GetDropContent(DropBox_StepContent sc, float rare1, float rare2, float r1reduce, float r2reduce)
    {
        // Floats are copied, so the reductions below stay local to this call.
        float r1 = rare1;
        float r2 = rare2;
        // Keys are qualities 1 to 3; the guaranteed counts seed qualities 1 and 2 before the
        // rolled cards are added.
        Dictionary<int, int> result = new Dictionary<int, int>() {
            { 1,sc.needHighCount},//龙凤
            { 2,sc.needCount},//精锐
            { 3,0}//普通
        };
        for (int i = 0; i < sc.needRareCount; i++)
        {
            // Each remaining card is rolled on its own, and the result plus one is used as a
            // quality key. After a quality-1 or quality-2 hit, that weight is cut by its reduce
            // amount and floored at zero, which lowers the odds for later cards.
            int idex = KMTools.Odds(r1, r2) + 1;

            if (idex == 1)
            {
                r1 -= r1reduce;
                if (r1 < 0)
                {
                    r1 = 0;
                }
            }
            else if (idex == 2)
            {
                r2 -= r2reduce;
                if (r2 < 0)
                {
                    r2 = 0;
                }
            }
            result[idex]++;
        }

        // Overflow above q1Max moves down to quality 2: with q1Max 1, a result of {1:2, 2:1, 3:2}
        // becomes {1:1, 2:2, 3:2}.
        if (result[1] > sc.q1Max)
        {
            int temp = result[1] - sc.q1Max;
            result[2] += temp;
            result[1] = sc.q1Max;
        }

        // Runs after the quality-1 clamp, so cards pushed down from quality 1 also count toward
        // the q2Max limit; the excess falls to quality 3.
        if (result[2] > sc.q2Max)
        {
            int temp = result[2] - sc.q2Max;
            result[2] = sc.q2Max;
            result[3] += temp;
        }
        return result;
    }

    public int needCalc
    {
        get;
        private set;
    }

    /// <summary>
    /// Maps each picked role to its card count; it is replaced by GetDropRole's result unless the
    /// constructor's nothin roll hits.
    /// </summary>
    public Dictionary<ModelRole, int> dropRoles = new Dictionary<ModelRole, int>();

    //从当前宝箱中计算出随机roles 和 随机的个数
    private Dictionary<ModelRole, int> GetDropRole()
    {
        LogInfo = string.Empty;
        //计算解锁的角色
        List<ModelRole> unlockRoles1, unlockRoles2, unlockRoles3;
        GetOutUnlockRolesByQua(out unlockRoles1, out unlockRoles2, out unlockRoles3);

        // The index from KMTools.Odds over the srare weights selects from datas, which holds
        // smin..smax; smin 3, smax 5 and index 1 give allCount 4.
        int sum = KMTools.Odds(odds);
        int[] datas = new int[smax - smin + 1];
        for (int i = 0; i < datas.Length; i++)
        {
            datas[i] = smin + i;
        }

        int allCount = 0;
        if (sum >= 0 && sum < datas.Length)
        {
            allCount = datas[sum];
        }
        else
        {
            Debug.LogError("数组超出上限：" + sum + " 总长度为 " + datas.Length + " 请检查表格");
            allCount = datas[0];
        }

        int qua2Count = 0;
        int qua1Count = 0;
        Dictionary<int, int> content = GetDropContent();
        // With no unlocked quality-1 roles, the quality-1 cards fold into quality 2. From here the
        // counts in content also serve as the number of distinct roles to pick for qualities 1 and
        // 2.
        if (content[1] > 0)
        {
            if (unlockRoles1.Count == 0)
            {
                content[2] += content[1];
                content[1] = 0;
            }
            else
            {
                qua1Count = content[1];
            }
        }
        qua2Count = content[2];
        // Normal roles get what allCount leaves after the quality-1 and quality-2 role counts, so
        // allCount 5 with 1 and 2 leaves 3; a zero or negative value ends with no normal roles
        // added.
        int normalCount = allCount - qua1Count - qua2Count;
        if (normalCount == 0)
        {
            Debug.Log("普通卡q1的种类为0  sum ：\u3000" + allCount + "  q2: " + qua2Count + "  q1: " + qua1Count);
        }
        //定义最后的角色数组
        List<ModelRole> finalDropRole1 = new List<ModelRole>();
        List<ModelRole> finalDropRole2 = new List<ModelRole>();
        List<ModelRole> finalDropRole3 = new List<ModelRole>();
        // Picks for qualities 1 and 2 draw distinct roles at random, capped by how many are
        // unlocked; normal roles use the count-based rule picker instead, and only when there are
        // normal cards.
        if (content[1] > 0)
        {
            GetRefListRoleByCount(ref finalDropRole1, unlockRoles1, qua1Count);
        }
        if (content[2] > 0)
        {
            GetRefListRoleByCount(ref finalDropRole2, unlockRoles2, qua2Count);
        }
        if (content[3] > 0)
        {
            // This only logs; picking still goes ahead with normalCount.
            if (content[3] < normalCount)
            {
                Debug.LogError("需要分配给" + normalCount + "普通角色，总卡片数为" + content[3]);
            }
            GetRefListRoleByCountFormRule(ref finalDropRole3, unlockRoles3, normalCount);
        }
        LogInfo = "当前宝箱ID " + templateID + " 名字" + Name;
        LogInfo += "\n当前随机到的卡片种数为" + allCount;
        List<ModelRole> tempList = unlockRoles1;
        LogInfo += "\n当前解锁的龙凤人物有" + tempList.Count + "个";
        for (int i = 0; i < tempList.Count; i++)
        {
            LogInfo += tempList[i].templateID + "-" + tempList[i].roleName + " | ";
        }
        tempList = unlockRoles2;
        LogInfo += "\n当前解锁的精锐人物有" + tempList.Count + "个";
        for (int i = 0; i < tempList.Count; i++)
        {
            LogInfo += tempList[i].templateID + "-" + tempList[i].roleName + " | ";
        }
        tempList = unlockRoles3;
        LogInfo += "\n当前解锁的普通人物有" + tempList.Count + "个";
        for (int i = 0; i < tempList.Count; i++)
        {
            LogInfo += tempList[i].templateID + "-" + tempList[i].roleName + " | ";
        }
        // sumRoleCount re-rolls a step content, so the logged total may differ from the content
        // used above.
        LogInfo += "\n品质对应的角色总数：" + sumRoleCount + "\t精锐保底数" + needRoleCount + "\n";
        LogInfo += "\n限制的龙凤最大种数" + qua1Count + " 精锐最大种数" + qua2Count + " 普通最大种数" + normalCount;

        List<int> result1 = new List<int>();
        List<int> result2 = new List<int>();
        List<int> result3 = new List<int>();
        // Each quality's card total is split over its picked roles by KMTools.SubsectionInt, and
        // the resulting lists are read by position, one entry per picked role.
        if (finalDropRole1.Count > 0)
        {
            KMTools.SubsectionInt(ref result1, content[1], finalDropRole1.Count);
        }
        if (finalDropRole2.Count > 0)
        {
            KMTools.SubsectionInt(ref result2, content[2], finalDropRole2.Count);
        }
        if (finalDropRole3.Count > 0)
        {
            KMTools.SubsectionInt(ref result3, content[3], finalDropRole3.Count);
        }

        // Add throws on a repeated role. The quality lists are disjoint, and every picker removes
        // each chosen role from its working copy.
        Dictionary<ModelRole, int> result = new Dictionary<ModelRole, int>();
        for (int i = 0; i < finalDropRole1.Count; i++)
        {
            result.Add(finalDropRole1[i], result1[i]);
        }
        for (int i = 0; i < finalDropRole2.Count; i++)
        {
            result.Add(finalDropRole2[i], result2[i]);
        }
        for (int i = 0; i < finalDropRole3.Count; i++)
        {
            result.Add(finalDropRole3[i], result3[i]);
        }

        LogInfo += "\n最终分配结果：";
        for (int i = 0; i < finalDropRole1.Count; i++)
        {
            LogInfo += "\n\t龙凤 - " + finalDropRole1[i].roleName + "数量：" + result1[i];
        }
        for (int i = 0; i < finalDropRole2.Count; i++)
        {
            LogInfo += "\n\t精锐 - " + finalDropRole2[i].roleName + "数量：" + result2[i];
        }
        for (int i = 0; i < finalDropRole3.Count; i++)
        {
            LogInfo += "\n\t普通 - " + finalDropRole3[i].roleName + "数量：" + result3[i];
        }
        return result;
    }

    /// <summary>
    /// Splits the open roles that pass IsUnlock by quality: 1, 2, and any other value into the
    /// third list. An empty list is only logged, and callers still receive it.
    /// </summary>
    public static void GetOutUnlockRolesByQua(out List<ModelRole> unlockRoles1, out List<ModelRole> unlockRoles2, out List<ModelRole> unlockRoles3)
    {
        List<ModelRole> allExistRoles = LocalString<RoleData, ED_Role>.instance.openRoles;
        unlockRoles1 = new List<ModelRole>();
        unlockRoles2 = new List<ModelRole>();
        unlockRoles3 = new List<ModelRole>();
        for (int i = 0; i < allExistRoles.Count; i++)
        {
            ModelRole r = allExistRoles[i];
            if (r.IsUnlock())
            {
                if (r.quality == 1)
                {
                    unlockRoles1.Add(r);
                }
                else if (r.quality == 2)
                {
                    unlockRoles2.Add(r);
                }
                else
                {
                    unlockRoles3.Add(r);
                }
            }
        }
        if (unlockRoles1.Count == 0)
        {
            Debug.LogError("已解锁龙凤的种数为0");
        }
        if (unlockRoles2.Count == 0)
        {
            Debug.LogError("已解锁精锐的种数为0");
        }
        if (unlockRoles3.Count == 0)
        {
            Debug.LogError("已解锁普通的种数为0");
        }
    }
    /// <summary>
    /// Appends to list and never clears it. Count is capped at the number of available roles, and
    /// each pick is removed from a working copy, so no role repeats. A count of zero or less adds
    /// nothing.
    /// </summary>
    public static void GetRefListRoleByCount(ref List<ModelRole> list, List<ModelRole> allList, int count)
    {
        List<ModelRole> ts = new List<ModelRole>();
        KMTools.AddRange(ts, allList);
        if (count > ts.Count)
        {
            count = ts.Count;
            Debug.Log("分配的种数大于了解锁的角色数量");
        }
        for (; count > 0; count--)
        {
            ModelRole role = ts[UnityEngine.Random.Range(0, ts.Count)];
            list.Add(role);
            ts.Remove(role);
        }
    }

    //采取角色的分配规则  优化多个进卡时总是单一角色的问题
    public static void GetRefListRoleByCountFormRule(ref List<ModelRole> list, List<ModelRole> allList, int count)
    {
        // Early exits cover nothing to pick, nothing unlocked, and exactly as many roles as
        // needed, in which case every role is added.
        if (count == 0)
        {
            return;
        }
        if (allList.Count == 0)
        {
            Debug.Log("导出的数组没有优化");
            return;
        }
        //如果要分配的总数等于解锁的数量，全添加
        if (allList.Count == count)
        {
            KMTools.AddRange(list, allList);
            return;
        }
        List<ModelRole> ts = new List<ModelRole>();
        KMTools.AddRange(ts, allList);
        //先找到最大数吧
        ModelRole maxR = ts[0];
        for (int i = 0; i < ts.Count; i++)
        {
            if (maxR.count < ts[i].count)
            {
                maxR = ts[i];
            }
        }
        ts.Remove(maxR);
        int curMax = maxR.count;
        // If even the highest count is zero, roles are picked uniformly instead.
        if (curMax == 0)
        {
            GetRefListRoleByCount(ref list, allList, count);
            return;
        }
        List<ModelRole> guaranteedLevel = new List<ModelRole>();
        List<ModelRole> ten2Seven = new List<ModelRole>();
        List<ModelRole> ten2Six = new List<ModelRole>();
        List<ModelRole> ten2Five = new List<ModelRole>();
        guaranteedLevel.Add(maxR);
        // Groups are set by each role's count relative to the highest: with a maximum of 100, a
        // count of 95 lands in the top group, 70 in the second, 31 in the third, and 30 in the
        // last.
        float s10 = curMax * 0.9f;
        float s7 = curMax * 0.6f;
        float s6 = curMax * 0.3f;

        for (int i = 0; i < ts.Count; i++)
        {
            int cur = ts[i].count;
            if (cur > s10)
            {
                guaranteedLevel.Add(ts[i]);
            }
            else if (cur > s7)
            {
                ten2Seven.Add(ts[i]);
            }
            else if (cur > s6)
            {
                ten2Six.Add(ts[i]);
            }
            else
            {
                ten2Five.Add(ts[i]);
            }
        }

        //重新计算概率
        List<List<ModelRole>> finalAppendList = new List<List<ModelRole>>();
        // Only non-empty groups get a weight, which keeps finalAppendList and odds2 aligned by
        // index. The weights come from the rare column of StaticDropOptimize rows 1 to 4.
        List<float> odds2 = new List<float>();
        finalAppendList.Add(guaranteedLevel);
        odds2.Add(StaticJson<StaticDropOptimize>.Instance().GetFloat(1, "rare"));
        if (ten2Seven.Count > 0)
        {
            finalAppendList.Add(ten2Seven);
            odds2.Add(StaticJson<StaticDropOptimize>.Instance().GetFloat(2, "rare"));
        }
        if (ten2Six.Count > 0)
        {
            finalAppendList.Add(ten2Six);
            odds2.Add(StaticJson<StaticDropOptimize>.Instance().GetFloat(3, "rare"));
        }
        if (ten2Five.Count > 0)
        {
            finalAppendList.Add(ten2Five);
            odds2.Add(StaticJson<StaticDropOptimize>.Instance().GetFloat(4, "rare"));
        }
        GetRefForm1(finalAppendList, odds2, count, ref list);
    }

    /// <summary>
    /// Rescales the weights in place to percentages that sum to 100 and returns the same list, so
    /// 40, 20, 20 becomes 50, 25, 25.
    /// </summary>
    private static List<float> GetOddsForm1(List<float> odds)
    {
        float sum = 0;
        for (int i = 0; i < odds.Count; i++)
        {
            sum += odds[i];
        }
        for (int i = 0; i < odds.Count; i++)
        {
            odds[i] /= sum;
            odds[i] *= 100;
        }
        return odds;
    }

    /// <summary>
    /// 添加角色
    /// </summary>
    private static void GetRefForm1(List<List<ModelRole>> list, List<float> odds, int count, ref List<ModelRole> finalList)
    {

        // The weighted roll picks one group by index.
        List<float> ods = GetOddsForm1(odds);
        int index = KMTools.Odds(ods);
        if (index >= list.Count)
        {
            Debug.Log("-------fuck index " + index + " list count " + list.Count);
        }
        List<ModelRole> handleList = list[index];
        // A group smaller than count is added whole and removed along with its weight, and the
        // rest is drawn recursively from the remaining groups with re-normalised weights. With
        // count 5 and a chosen group of 3, all 3 are added and 2 are drawn from the others; if the
        // groups run out first, the leftover count is only logged.
        if (handleList.Count < count)
        {
            //把当前数组全加上去
            if (handleList.Count > 0)
            {
                KMTools.AddRange(finalList, handleList);
            }
            else
            {
                Debug.Log("这个添加的数组长度为0");
            }

            odds.RemoveAt(index);
            list.RemoveAt(index);
            count -= handleList.Count;
            if (odds.Count > 0)
            {
                GetRefForm1(list, odds, count, ref finalList);
            }
            else
            {
                string s = "Fuck!!!!!!! 还有没有分配完成的数量：  " + count + " 一共分配了：" + finalList.Count + "\n";
                for (int i = 0; i < finalList.Count; i++)
                {
                    s += "分配ID：" + finalList[i].templateID + " 名字：" + finalList[i].roleName + "\t";
                }
                Debug.Log(s);
            }
        }
        else
        {
            // The group has at least count roles, so count of them are picked at random without
            // repeats.
            List<ModelRole> return1 = new List<ModelRole>();
            GetRefListRoleByCount(ref return1, handleList, count);
            if (return1.Count > 0)
            {
                KMTools.AddRange(finalList, return1);
            }
            else
            {
                Debug.Log("这个添加的数组长度为0");
            }
        }
    }

    /// <summary>
    /// Adds to the coin set in the constructor using BasicValue's + operator.
    /// </summary>
    public void AddToCoin(BasicValue c)
    {
        coin += c;
    }
}

public class DropBox_StepContent
{
    /// <summary>
    /// Shop form "sum,need[,high]|q1Max,q2Max": "10,2,1|1,5" gives sum 10, needCount 2,
    /// needHighCount 1, q1Max 1 and q2Max 5. needHighCount stays 0 when the third value is missing.
    /// </summary>
    public DropBox_StepContent(string str, bool isShop)
    {
        if (isShop)
        {
            string[] s = str.Split('|');
            string[] ss = s[0].Split(',');
            sum = int.Parse(ss[0]);
            needCount = int.Parse(ss[1]);
            if (ss.Length > 2)
            {
                needHighCount = int.Parse(ss[2]);
            }
            string[] maxes = s[1].Split(',');
            q1Max = int.Parse(maxes[0]);
            q2Max = int.Parse(maxes[1]);
        }
        else
        {
            // Non-shop form "min,max" rolls sum from min to max inclusive and fixes the other
            // values, so every rolled card goes to the rarity roll.
            string[] ss = str.Split(',');
            int min = int.Parse(ss[0]);
            int max = int.Parse(ss[1]);
            sum = UnityEngine.Random.Range(min, max + 1);
            needCount = 0;
            q1Max = 1;
            q2Max = 10;
        }

    }

    public int sum
    {
        get;
        private set;
    }

    public int needCount
    {
        get;
        private set;
    }

    public int needHighCount
    {
        get;
        private set;
    }

    /// <summary>
    /// How many cards are left for the rarity roll after the guaranteed top and elite ones.
    /// </summary>
    public int needRareCount
    {
        // Shop content "10,2,1" leaves 7, while non-shop content leaves the whole rolled sum.
        get
        {
            return sum - needCount - needHighCount;
        }
    }

    /// <summary>
    /// Cap on quality-1 cards in GetDropContent; any extra moves down to quality 2.
    /// </summary>
    public int q1Max
    {
        get;
        private set;
    }

    /// <summary>
    /// Cap on quality-2 cards in GetDropContent; any extra moves down to quality 3.
    /// </summary>
    public int q2Max
    {
        get;
        private set;
    }
}
