/*
 * Scores the opponent's dance-battle performance from its team and from the combo stream of
 * PVPTargetComboManager. One of three loaders fills the local PVPServerData store: a fixed local
 * team, a guide team that also sets IsGuide, or JSON from a LeanCloud AVObject. On entering
 * DancerBattle, DanceFlowEnter gathers the passive skills and precomputes a music factor. After
 * that, each rhythm tip adds GetCharm(), each combo change adds hit or miss bonuses, and
 * qualifying hit grades raise charmFactor. Every change to curScore is broadcast through
 * eventOnScore.
 */
using UnityEngine;
using LeanCloud;
using ZenveRix;
using System.Collections.Generic;

public class PVPTargetManaer : Singleton<PVPTargetManaer>
{
    public delegate void OnScore(int score);

    public static OnScore eventOnScore = null;

    /// <summary>
    /// Extra multiplier built up by OnComboHit and added to the combo factor in GetCharm; it is
    /// reset to 0 on each DancerBattle entry.
    /// </summary>
    float charmFactor;
    float danceFactor;

    /// <summary>
    /// These are the skills GetSkill searches: role dance skills and each action's skill01.
    /// GetSkill does not search negativeActionSkill, which only feeds danceFactor.
    /// </summary>
    public List<ModelPassiveSkill> curDanceSkill = new List<ModelPassiveSkill>();
    public List<ModelPassiveSkill> negativeActionSkill = new List<ModelPassiveSkill>();

    [SerializeField, DisableEdit]
    int mScore;
    public int curScore 
    {
        get { return mScore; }
        set 
        {
            mScore = value;
            if (eventOnScore != null)
            {
                eventOnScore(value);
            }
        }
    }

    private PVPTargetComboManager comboManager
    {
        get
        {
            return Singleton<PVPTargetComboManager>.instance;
        }
    }

    public AVObject curObj { get; private set; }

    /// <summary>
    /// 是否是新手引导
    /// </summary>
    public static bool IsGuide;

    void Start()
    {
        PVPTargetComboManager.eventOnCombo += OnCombo;
        RhythmFlowCtrl.eventOnAllTipEvent += OnDancerAnim;
        BattleFlow.eventOnFlowEnter += DanceFlowEnter;
        PVPTargetComboManager.eventOnHit += OnComboHit;
    }
    void OnDestroy()
    {
        PVPTargetComboManager.eventOnCombo -= OnCombo;
        RhythmFlowCtrl.eventOnAllTipEvent -= OnDancerAnim;
        BattleFlow.eventOnFlowEnter -= DanceFlowEnter;
        PVPTargetComboManager.eventOnHit -= OnComboHit;
    }


    /// <summary>
    /// Stores a fixed opponent with no server round trip: two role ids with their levels, team
    /// level 100, a randomly picked team name and a diamond value. It also clears the guide flag.
    /// </summary>
    public void GMLocalInit()
    {
        IsGuide = false;
        List<int> ids = new List<int>() {
            110005,110008
        };

        List<int> lvs = new List<int>() {
            1,2
        };

        int lv = 100;
        string[] dance_array = new string[] { "星宿Pai", "神尬大队", "花家地队", "朝阳群众" };
        string name = dance_array[UnityEngine.Random.Range(0, dance_array.Length)];

        int diamond = 130001;
        // 封装的本地存储  把服务器发来的数据  全部存储起来

        ZenveRix.LocalString<PVPServerData, ED_ServerData>.instance.SetPvp(
            ids, lvs, lv, name, diamond
            );
    }

    public void LoadTargetByLocal()
    {
        // The guide flag makes GetCharm scale every charm gain down to 30 percent.
        IsGuide = true; 

        List<int> ids = new List<int>() {
            110028,110021,110012
        };

        List<int> lvs = new List<int>() { 1,1,1 };

        int lv = 1;
     
        // 封装的本地存储  把服务器发来的数据  全部存储起来

        ZenveRix.LocalString<PVPServerData, ED_ServerData>.instance.SetPvp(
            ids, lvs, lv, "教官", 0);

    }

    public void LoadTarget(AVObject obj)
    {
        curObj = obj;
        // Appending an empty string turns the stored field into its string form before the store
        // parses it.
        string jsonStr = obj["json"] + "";
        IsGuide = false;
        ZenveRix.LocalString<PVPServerData, ED_ServerData>.instance.LoadServerData(jsonStr);
       
    }

    void DanceFlowEnter(BattleFlowType tp)
    {
        if (tp == BattleFlowType.DancerBattle)
        {
            charmFactor = 0;
            danceFactor = 0;
            curDanceSkill.Clear();
            negativeActionSkill.Clear();
            // Only roles whose level skill is flagged as a dance skill contribute. Actions split
            // into skill01 for curDanceSkill and skill02 for negativeActionSkill.
            foreach (var item in ZenveRix.LocalString<PVPServerData, ED_ServerData>.instance.curRoles)
            {
                if (item != null)
                {
                    if (item.modelLvskill.isDanceSkill)
                    {
                        curDanceSkill.Add(item.modelLvskill.skill);
                    }
                }
            }

            foreach (var item in ZenveRix.LocalString<PVPServerData, ED_ServerData>.instance.GetAllAction())
            {
                if (item != null)
                {
                    if (item.skill01 != null)
                    {
                        curDanceSkill.Add(item.skill01);
                    }
                    if (item.skill02 != null)
                    {
                        negativeActionSkill.Add(item.skill02);
                    }
                }
            }

            // danceFactor is the sum of both GetFactor calls on the current music, so
            // negative-action skills go into the same factor as dance skills.
            danceFactor =
            Singleton<RhythmFlowCtrl>.instance.modelMusic.GetFactor(curDanceSkill.ToArray());
            //负面动作
            danceFactor +=
             Singleton<RhythmFlowCtrl>.instance.modelMusic.GetFactor(negativeActionSkill.ToArray());
            curScore = 0;
        }
    }

    void OnDancerAnim(int index)
    {
        // Each tip event adds the team charm at that moment, so the current combo level and
        // charmFactor decide the gain.
        curScore += GetCharm();
    }
   public  ModelPassiveSkill GetSkill(BuffType bt)
    {
        // Returns the first match in list order, so of two skills with one BuffType only the
        // earlier counts. Returns null when none matches.
        for (int i = 0; i < curDanceSkill.Count; i++)
        {
            if (curDanceSkill[i].buffType == bt)
            {
                return curDanceSkill[i];
            }
        }
        return null;
    }

    void OnCombo(int combo)
    {
        // A reset arrives here as Miss with combo 0, because the combo manager sets the level
        // before the count.
        var curComboLevel = comboManager.curComboLevel;
        if (curComboLevel != ComboType.Miss)
        {
            // A hit adds the skill's flat bonus, the ComboManager value for this count and grade,
            // and PVPPlayerManager.operateScore.
            int addScore = 0;
            ModelPassiveSkill skill = GetSkill(BuffType.尬舞中的Combo加成绝对值);
            if (skill != null)
            {
                addScore += (int)skill.addValue;
            }
            addScore += ComboManager.GetComboAddValue(combo, curComboLevel);
            //添加玩家操作魅力
            addScore += PVPPlayerManager.operateScore;
            curScore += addScore;
        }
        else 
        {
            ModelPassiveSkill skill = GetSkill(BuffType.尬舞中每次miss也会获得魅力);
            if (skill != null)
            {
                int charm = 0;
                // Charm comes from the first role that carries the miss skill; if no role carries
                // it, the gain stays 0.
                foreach (var item in ZenveRix.LocalString<PVPServerData, ED_ServerData>.instance.curRoles)
                {
                    if (item != null && item.modelLvskill.skill.buffType == BuffType.尬舞中每次miss也会获得魅力)
                    {
                        charm = item.modelLvdmg.FinalCharm;
                        break;
                    }
                }
                // addValue is a percentage of that role's FinalCharm: 200 charm with addValue 15
                // gives 30 per miss.
                charm = (int)(charm*skill.addValue/100f);
                curScore += charm;
            }
        }
    }
    int 尬舞中每8次完美会使队伍魅力提高Count;
    /// <summary>
    /// 监听显示了图标
    /// </summary>
    /// <param name="tp"></param>
    void OnComboHit(ComboType tp)
    {
        // Miss, Good and Great are ignored, and any other grade counts toward the bonus.
        if (tp == ComboType.Miss || tp == ComboType.Good || tp == ComboType.Great)
        {
            return;
        }
        else 
        {
            ModelPassiveSkill skill = GetSkill(BuffType.尬舞中每次击中特定等级使队伍魅力);
            if (skill != null)
            {
                尬舞中每8次完美会使队伍魅力提高Count++;
                // Once the count passes 7, the modulo test fires on the 8th, 16th, 24th hit and so
                // on. With addValue 10, charmFactor grows by 0.1 each time.
                if (尬舞中每8次完美会使队伍魅力提高Count > 7)
                {
                    if (尬舞中每8次完美会使队伍魅力提高Count % 8 == 0)
                    {
                        charmFactor += skill.addValue/100f;
                    }
                }
            }
        }
    }
    
    /// <summary>
    /// 根据技能  获取 角色的魅力
    /// </summary>
    /// <returns></returns>
    public int GetCharm()
    {
        int charm = 0;
        foreach (var item in ZenveRix.LocalString<PVPServerData, ED_ServerData>.instance.curRoles)
        {
            if (item != null)
            {
                charm += item.modelLvdmg.FinalCharm;
            }
        }
       
        float factor =
            ComboManager.GetAddFactorByComboType(comboManager.curCombo, comboManager.curComboLevel);

        factor += charmFactor;

        /*尬舞中击中后该角色的魅力浮动：在0~X%的范围内随机浮动。*/
        ModelPassiveSkill skill = GetSkill(BuffType.尬舞中击中后该角色的魅力浮动);
        if (skill != null)
        {
            // A random extra factor between 0 and addValue/100, drawn again on every call.
            float rand = UnityEngine.Random.Range(0, skill.addValue / 100);
            factor += rand;
        }

        float danceBuff = danceFactor;

        // The music-type skill only amplifies a nonzero danceFactor: addValue 20 turns 0.1 into
        // 0.12.
        if (danceBuff != 0)
        {
            var skill2 = GetSkill(BuffType.尬舞中在配置的舞曲种类下魅力);
            if (skill2 != null)
            {
                danceBuff *= 1 + (skill2.addValue/ 100);

              
            }
        }
        // Example: base 1000, factor 0.2 and danceBuff 0.1 give 1300.
        charm = Mathf.RoundToInt(charm * (1 + factor + danceBuff));
        if (IsGuide)
        {
            // Guide battles keep 30 percent, so 1300 becomes 390.
            float v = (charm * 0.3f);
            charm = Mathf.RoundToInt(v);
        }
        else 
        {
            int curStage = ZenveRix.LocalString<PVPData, ED_PvpData>.instance.Stage;
            float cs = charm;
            // Stages 17 to 20 scale charm down in steps of 0.05, and stage 20 turns 1300 into
            // 1040. Other stages leave it unchanged.
            switch (curStage)
            {
                case 20:
                    cs *= 0.8f;
                    break;
                case 19:
                    cs *= 0.85f;
                    break;
                case 18:
                    cs *= 0.9f;
                    break;
                case 17:
                    cs *= 0.95f;
                    break;
                default:
                    break;
            }
            charm = Mathf.RoundToInt(cs);
        }

        return charm;
    }


    #region 01.zenverix
    public void KMDebug()
    {
        Debug.Log(
            " ---------" + "KMDebug" + "----------"
            , gameObject);


    }
    public void KMEditor()
    {
        Debug.Log(
            " ---------" + "KMEditor" + "----------"
            , gameObject);
    }
    #endregion

}
