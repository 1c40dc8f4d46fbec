/*
 * Models one rank (stage) record and the reward box tied to it. The constructor parses the rank's
 * music id list and the odds weights for how many role kinds drop. OpenBox then rolls diamonds and
 * coin and calls GetDropRole. GetDropRole sorts unlocked roles into three quality groups and picks
 * a number of kinds per group. It then splits the step content's card counts among the picked
 * roles and returns role-to-count pairs. Step-dependent values come from ModelDropBox through the
 * "a"+step column, so they follow the current drop-box step.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ModelVersusRank : ModelBase<StaticVersusRank>
{
    /// <summary>
    /// Static and rebuilt from scratch on every GetDropRole call, so it only ever holds the log of
    /// the most recent box opened by any instance.
    /// </summary>
    public static string LogInfo;

    public int[] music { get; private set; }

    /// <summary>
    /// coin, diamond and dictRole stay unset until OpenBox has run on this instance.
    /// </summary>
    public BasicValue coin;
    public BasicValue diamond;
    public Dictionary<ModelRole,int> dictRole;

    public List<ModelMusic> modelsMusic = new List<ModelMusic>();

    public ModelVersusRank(int id)
    {
        SetTemplateID(id);
        modelsMusic.Clear();
        string str = GetStr("music");
        // "0" means the rank adds no music; music then stays null while modelsMusic stays empty.
        if (str != "0")
        {
            if (str.Contains(","))
            {
                // A comma list like "3,8" becomes music {3, 8}, with one ModelMusic looked up per
                // id in the same order.
                var array = str.Split(',');
                music = new int[array.Length];
                for (int i = 0; i < array.Length; i++)
                {
                    music[i] = int.Parse(array[i]);
                    modelsMusic.Add(StaticMusic.Instance().GetMusic(music[i]));
                }
            }
            else
            {
                music = new int[1];
                music[0] = int.Parse(str);
                modelsMusic.Add(StaticMusic.Instance().GetMusic(music[0]));
            }
        }

        // The srare field is split on commas into weights, one per possible kind count from smin
        // to smax; GetDropRole passes them to KMTools.Odds.
        string os = GetStr("srare");
        var arr1 = os.Split(',');
        odds = new float[arr1.Length];
        for (int i = 0; i < arr1.Length; i++)
        {
            odds[i] = float.Parse(arr1[i]);
        }
    }

    public float[] odds { get; private set; }

    /// <summary>
    /// A copy of this rank's opened box: changing its values leaves this model's as they are.
    /// </summary>
    public ModelVersusRank Clone()
    {
        return (ModelVersusRank)MemberwiseClone();
    }

    public string StageName
    {
        get
        {
            return GetStr("name");
        }
    }
    public string BoxName
    {
        get
        {
            // Rank 0 has no box, so its name is empty rather than whatever the field holds.
            if (templateID == 0)
            {
                return string.Empty;
            }
            return GetStr("boxname");
        }
    }

    public string FxNmae
    {
        get
        {
            return GetStr("fxres");
        }
    }

    public int Flower
    {
        get
        {
            return GetInt("flower");
        }
    }

    //箱子名字
    public string BoxResName
    {
        get
        {
            return GetStr("iconres");
        }
    }

    public string RankIconRes
    {
        get
        {
            return GetStr("headres");
        }
    }

    public string RankBgRes
    {
        get
        {
            return GetStr("headbg");
        }
    }


    //段位
    public int Stage
    {
        get
        {
            return GetInt("stage");
        }
    }

    //达到该等级是否会停留
    public bool IsHold
    {
        get
        {
            return GetInt("hold") == 1;
        }
    }

    public string Info
    {
        get
        {
            return GetStr("info");
        }
    }

    public string StepIconRes
    {
        get
        {
            return GetStr("stepIcon");
        }
    }

    //角色的总数量
    public int sumRoleCount
    {
        get
        {
            // Each access parses the current step's content again, so the value follows step
            // changes without caching.
            return GetCurContent().sum;
        }
    }



    //精锐保底数
    public int needRoleCount
    {
        get
        {
            return GetCurContent().needCount;
        }
    }
    //重生金币
    public BasicValue rebornCoin
    {
        get
        {
            return new BasicValue(GetStr("rebornc"));
        }
    }

    //最小角色种类数sum
    public int smin
    {
        get
        {
            return GetInt("smin");
        }
    }

    //最大角色种类数sum
    public int smax
    {
        get
        {
            return GetInt("smax");
        }
    }

    //第一次龙凤卡随机上限q1
    public int q1max
    {
        get
        {
            return GetInt("q1max");
        }
    }

    public int q2min
    {
        get
        {
            return GetInt("q2min");
        }
    }

    public int q2max
    {
        get
        {
            return GetInt("q2max");
        }
    }

    //生成的龙凤角色，高稀有度的概率
    public float rare1
    {
        get
        {
            // These four values are stored as percentages and divided by 100 here; for example 35
            // becomes 0.35.
            return GetFloat("rare1") / 100f;
        }
    }
    //生成的龙凤角色，降低的级别
    public float r1reduce
    {
        get
        {
            return GetFloat("r1reduce") / 100f;
        }
    }

    //生成的精锐角色，高稀有度的概率
    public float rare2
    {
        get
        {
            return GetFloat("rare2") / 100f;
        }
    }
    //生成的精锐角色，降低的级别
    public float r2reduce
    {
        get
        {
            return GetFloat("r2reduce") / 100f;
        }
    }

    //打开宝箱（抽取角色）
    public void OpenBox()
    {
        // A zero template id has no box to open; the method logs and returns, leaving coin,
        // diamond and dictRole as they were.
        if (templateID == 0)
        {
            Debug.LogError("你当前打开的是0段宝箱");
            return;
        }
        //获取钻石,先判断概率,钻石是整整数，范围 
        string[] array;
        // Diamonds are granted only when the rdiamond chance succeeds; otherwise the amount is set
        // to zero.
        if (KMTools.OddsByFloat(GetFloat("rdiamond")))
        {
            string str = GetStr("diamond");
            if (str.Contains(","))
            {
                array = str.Split(',');
                // The integer overload of UnityEngine.Random.Range excludes its upper bound, hence
                // the +1; "5,10" yields 5 to 10 inclusive.
                diamond = new BasicValue(UnityEngine.Random.Range(int.Parse(array[0]), int.Parse(array[1]) + 1));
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

        //获取金币，范围取整数
        string str1 = GetStr("coin");
        // The coin field has the form "base|min,max" in percent; for "100|0,20" the result is 100
        // plus a float in 0 to 20, divided by 100. This gives a multiplier of 1.0 to 1.2 on the
        // coin drop for boss level 5.
        array = str1.Split('|');
        float result = float.Parse(array[0]);
        var array1 = array[1].Split(',');
        float min = float.Parse(array1[0]);
        float max = float.Parse(array1[1]);
        result += UnityEngine.Random.Range(min, max);
        result = result / 100;
        coin = ZenveRix.LocalInt<LevelData, E_LevelData>.instance.GetCoinDropByBossLevel5() * result;
        //获取卡牌
        dictRole = GetDropRole();
    }

    public int GetStep()
    {
        return ModelDropBox.GetStep();
    }
    public DropBox_StepContent GetCurContent()
    {
        // The step selects the column, so step 2 reads the field "a2".
        string str = GetStr("a" + GetStep());
        return new DropBox_StepContent(str, true);
    }

    public Dictionary<int, int> GetDropContent()
    {
        // The returned dictionary is indexed below with keys 1, 2 and 3 (dragon-phoenix, elite,
        // normal card counts). A missing key throws KeyNotFoundException.
        return ModelDropBox.GetDropContent(GetCurContent(), rare1, rare2, r1reduce, r2reduce);
    }

    //获取掉落的角色
    public Dictionary<ModelRole, int> GetDropRole()
    {
        //根据解锁方式和稀有度进行分类
        List<ModelRole> unlockRoles1;
        List<ModelRole> unlockRoles2;
        List<ModelRole> unlockRoles3;
        GetOutUnlockRolesByQua(out unlockRoles1, out unlockRoles2, out unlockRoles3);
        //随机列出角色总数 smin~smax
        int index = KMTools.Odds(odds);
        // Lists every possible kind total; with smin 3 and smax 5 this is {3, 4, 5}. An odds index
        // of 1 then gives sum 4.
        int[] allValues = new int[smax - smin + 1];
        for (int i = 0; i < allValues.Length; i++)
        {
            allValues[i] = smin + i;
        }
        // An odds array longer than the smin to smax span can draw an index past the end. That
        // case is logged and falls back to index 0, which is smin.
        if (index >= allValues.Length)
        {
            Debug.LogError("数组超出上限：" + index + " 总长度为 " + allValues.Length + " 请检查表格");
            index = 0;
        }
        int sum = allValues[index];//总数出来了
        int q2 = UnityEngine.Random.Range(q2min, q2max + 1);
        // The number of elite kinds cannot exceed the elite roles available.
        if (q2 > unlockRoles2.Count)
        {
            q2 = unlockRoles2.Count;
        }
        int q1 = 0;
        var d1 = GetDropContent();
        //确认每一种角色的数量
        if (d1[1] > 0)
        {
            // With dragon-phoenix cards to give but no such role unlocked, those cards are moved
            // to the elite count. d1[1] becomes zero, so the first group stays empty below.
            if (unlockRoles1.Count == 0)//没有可以生成的龙凤卡，都赋值给精锐
            {
                d1[2] += d1[1];
                d1[1] = 0;
            }
            else
            {
                // Between 1 and q1max dragon-phoenix kinds, capped at the card count. For example,
                // 2 cards with a roll of 3 gives q1 = 2.
                q1 = UnityEngine.Random.Range(1, q1max + 1);
                if (q1 > d1[1])
                {
                    q1 = d1[1];
                }
            }
        }

        // Normal kinds take whatever remains of the total after the other two groups; a zero
        // result is only logged.
        int q3 = sum - q1 - q2;
        if (q3 == 0)
        {
            Debug.Log("普通卡q1的种类为0  sum ：　" + sum + "  q2: " + q2 + "  q1: " + q1);
        }

        //将各种类型的角色列出来
        List<ModelRole> unlock_1 = new List<ModelRole>();
        List<ModelRole> unlock_2 = new List<ModelRole>();
        List<ModelRole> unlock_3 = new List<ModelRole>();
        if (d1[1] > 0)
        {
            GetRefListRoleByCount(ref unlock_1, unlockRoles1, q1);
        }
        if (d1[2] > 0)
        {
            GetRefListRoleByCount(ref unlock_2, unlockRoles2, q2);
        }
        if (d1[3] > 0)
        {
            // Normal roles are drawn through the rule-based picker rather than
            // GetRefListRoleByCount.
            GetRefListRoleByCountFormRule(ref unlock_3, unlockRoles3, q3);
        }

        LogInfo = "当前宝箱ID " + templateID + " 名字" + BoxName;
        LogInfo += "\n当前随机到的卡片种数为" + sum;
        var l = unlockRoles1;
        LogInfo += "\n当前解锁的龙凤人物有" + l.Count + "个";
        for (int i = 0; i < l.Count; i++)
        {
            LogInfo += l[i].templateID + "-" + l[i].roleName+" | ";
        }
        l = unlockRoles2;
        LogInfo += "\n当前解锁的精锐人物有" + l.Count + "个";
        for (int i = 0; i < l.Count; i++)
        {
            LogInfo += l[i].templateID + "-" + l[i].roleName + " | ";
        }
        l = unlockRoles3;
        LogInfo += "\n当前解锁的普通人物有" + l.Count + "个";
        for (int i = 0; i < l.Count; i++)
        {
            LogInfo += l[i].templateID + "-" + l[i].roleName + " | ";
        }
        LogInfo += "\n品质对应的角色总数："+ sumRoleCount+ "\t精锐保底数"+ needRoleCount+"\n";
        LogInfo += "\n限制的龙凤最大种数" + q1+" 精锐最大种数" + q2 +" 普通最大种数"+q3;
        //在把每个卡牌的数量都分配出来
        List<int> q1List = new List<int>(), q2List = new List<int>(), q3List = new List<int>();
        if (unlock_1.Count > 0)
        {
            KMTools.SubsectionInt(ref q1List, d1[1], unlock_1.Count);
        }
        if (unlock_2.Count > 0)
        {
            KMTools.SubsectionInt(ref q2List, d1[2], unlock_2.Count);
        }
        if (unlock_3.Count > 0)
        {
            KMTools.SubsectionInt(ref q3List, d1[3], unlock_3.Count);
        }
        // Dictionary.Add throws ArgumentException on a repeated key, so one ModelRole object must
        // not be picked into two groups.
        Dictionary<ModelRole, int> dict = new Dictionary<ModelRole, int>();

        for (int i = 0; i < unlock_1.Count; i++)
        {
            dict.Add(unlock_1[i], q1List[i]);
        }
        for (int i = 0; i < unlock_2.Count; i++)
        {
            dict.Add(unlock_2[i], q2List[i]);
        }
        for (int i = 0; i < unlock_3.Count; i++)
        {
            dict.Add(unlock_3[i], q3List[i]);
        }

        LogInfo += "\n最终分配结果：";
        for (int i = 0; i < unlock_1.Count; i++)
        {
            LogInfo += "\n\t龙凤 - " + unlock_1[i].roleName + "数量：" + q1List[i];
        }
        for (int i = 0; i < unlock_2.Count; i++)
        {
            LogInfo += "\n\t精锐 - " + unlock_2[i].roleName + "数量：" + q2List[i];
        }
        for (int i = 0; i < unlock_3.Count; i++)
        {
            LogInfo += "\n\t普通 - " + unlock_3[i].roleName + "数量：" + q3List[i];
        }

        Debug.Log(LogInfo);

        return dict;
    }

    /// <summary>
    /// 把角色从稀有度和解锁方式进行分类。1,2,3 对应 龙凤 精锐 普通
    /// </summary>
    public void GetOutUnlockRolesByQua(out List<ModelRole>unlockRoles1, out List<ModelRole> unlockRoles2, out List<ModelRole> unlockRoles3)
    {
        // All three groups come from ModelDropBox, which this class shares with other drop boxes.
        ModelDropBox.GetOutUnlockRolesByQua(out unlockRoles1,out unlockRoles2,out unlockRoles3);
    }

    //随机一定数量的角色
    public void GetRefListRoleByCount(ref List<ModelRole> list, List<ModelRole> allList, int count)
    {
        ModelDropBox.GetRefListRoleByCount(ref list, allList, count);
    }

    //同上面的方法，但是只限于普通的角色,当同上面的方法有问题（可能总的种类不够），使用此方法
    public void GetRefListRoleByCountFormRule(ref List<ModelRole> list, List<ModelRole> allList, int count)
    {
        ModelDropBox.GetRefListRoleByCountFormRule(ref list, allList, count);
    }
}
