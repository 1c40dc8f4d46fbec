/*
 * Runs the player's side of a dance battle and the stored PVP progression: level and experience,
 * flowers and stage, and the total score, all kept in LocalString<PVPData, ED_PvpData>. When
 * BattleFlow enters DancerBattle, DanceFlowEnter subscribes the battle handlers, rebuilds the
 * active dance skills from the current roles and actions, and sets the score scale. From then on,
 * tip events, combos and hits raise curScore through GetCharm and OnCombo, and OnDanceFlowFinished
 * pays out the win or loss rewards. The progression methods write the stored values and raise
 * static events for listeners. A shared timed skill, skill75, counts down on TimeManager ticks and
 * is removed when its time runs out.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ZenveRix;

public class PVPPlayerManager : Singleton<PVPPlayerManager>
{
    public delegate void DelOn();
    public delegate void DelOnInt(int score);
    public delegate void DelOnRank(ModelVersusRank m);
    public delegate void DelOnSkill(ModelPassiveSkill m);
    public delegate void DelOnSkillTime(ModelPassiveSkill m,float curTime,float sumTime);
    public static DelOnInt eventOnCurScore;
    public static DelOnInt eventOnHighStage;
    public static DelOnInt eventOnScore;
    public static DelOnInt eventOnLevel;
    public static DelOnInt eventOnExp;
    public static DelOnInt eventOnFlower;
    public static DelOnInt eventOnAddFlower;
    public static DelOnInt eventOnStage;
    public static DelOnRank eventOnRank;
    /// <summary>
    /// Score of the current battle, read and written through curScore so that each change is
    /// announced.
    /// </summary>
    [SerializeField]
    [DisableEdit]
    int mScore;
    /// <summary>
    /// Counts dance clicks while a 尬舞中每n次击中获得金币 skill is active; OnDanceClick drops gold on each
    /// multiple of the skill's triggerParm.
    /// </summary>
    [SerializeField]
    [DisableEdit]
    int curClickCount;
    /// <summary>
    /// Sum of sampleCharm over the current roles, recomputed by InitRoleData at battle start and
    /// used for sliderMaxScore.
    /// </summary>
    [SerializeField]
    [DisableEdit]
    int sumCharm;
    /// <summary>
    /// The setter fires eventOnCurScore even when the value is unchanged, including the reset to 0
    /// at battle start.
    /// </summary>
    public int curScore
    {
        get
        {
            return mScore;
        }
        set
        {
            mScore = value;
            if (eventOnCurScore != null)
            {
                eventOnCurScore(value);
            }
        }
    }
    /// <summary>
    /// Expected full-bar score for a battle: the average of both sides' charm times the music event
    /// count, set by InitRoleData.
    /// </summary>
    public static int sliderMaxScore { private set; get; }
    /// <summary>
    /// Flat points that OnCombo adds for each non-miss combo, worked out as a share of
    /// sliderMaxScore per trigger event.
    /// </summary>
    public static int operateScore { private set; get; }
    /// <summary>
    /// The level is stored as a string in the local data, and 0 means no versus level has been
    /// reached yet. The setter only writes the value; saving is left to the caller, and AddExp
    /// calls SaveData.
    /// </summary>
    public int level
    {
        get
        {
            return ZenveRix.LocalString<PVPData, ED_PvpData>.instance.GetInt(ED_PvpData.PVPLevel);
        }
        private set
        {
            ZenveRix.LocalString<PVPData, ED_PvpData>.instance.SetData(ED_PvpData.PVPLevel,value.ToString());
        }
    }
    /// <summary>
    /// Static versus entry for the current level, or null at level 0.
    /// </summary>
    public ModelVersus modelVersus
    {
        get
        {
            if(level==0)
            {
                return null;
            }
            return StaticJson<StaticVersus>.Instance().GetModel(level);
        }
    }
    /// <summary>
    /// Entry for the level after the current one. A null result makes NextExp 0, which AddExp
    /// treats as having no further level.
    /// </summary>
    ModelVersus modelNextVersus
    {
        get
        {
            return StaticJson<StaticVersus>.Instance().GetNextVersus(level);
        }
    }
    ModelVersusRank mRank;
    /// <summary>
    /// The setter raises eventOnRank only when the reference changes, so assigning the same rank
    /// again is silent.
    /// </summary>
    public ModelVersusRank modelRank
    {
        get
        {
            return mRank;
        }
        private set
        {
            if (mRank!=value)
            {
                mRank = value;
                if(eventOnRank!=null)
                {
                    eventOnRank(value);
                }
            }
        }
    }
    public int NextExp
    {
        get
        {
            var m=modelNextVersus;
            if(m==null)
            {
                return 0;
            }
            return m.exp;
        }
    }
    /// <summary>
    /// Restores the skills earned through progression and the current rank from stored data.
    /// </summary>
    protected override void Init()
    {
        base.Init();
        InitData();
    }
    void Start()
    {
        StartSkill();
    }
    /// <summary>
    /// Unsubscribes the static handlers added in StartSkill and removes skill75 from
    /// BuffModelManager. The skill object is static and would otherwise stay registered after this
    /// manager is gone.
    /// </summary>
    void OnDestroy()
    {
        BattleFlow.eventOnFlowEnter -= DanceFlowEnter;
        TimeManager.eventOnTimming -= Timming;
        if (BuffModelManager.ContainSkill(skill75))
        {
            BuffModelManager.RemovePassiveSkill(skill75);
        }
    }
    /// <summary>
    /// Replays the passive skill of every versus entry from the first up to the current level,
    /// because unlocked levels are stored only as a number. Example: at the third entry of
    /// listModel, indices 0, 1 and 2 are walked and each non-null modelSkill is added.
    /// </summary>
    void InitData()
    {
        var m=this.modelVersus;
        if(m!=null)
        {
            List<ModelVersus> list = StaticJson<StaticVersus>.Instance().listModel;
            var index = list.IndexOf(m);
            // The loop is inclusive, so the current level's own skill is added as well.
            for (int i = 0; i <= index; i++)
            {
                ModelVersus mtemp = list[i];
                var skill = mtemp.modelSkill;
                if (skill!=null)
                {
                    BuffModelManager.AddPassiveSkill(skill);
                }
            }
        }
        SetModelRank();
    }
    /// <summary>
    /// Looks up the rank for the stored stage. A missing rank leaves modelRank null, and AddFlower
    /// reads modelRank without a null check, so a valid stage is needed before flowers change.
    /// </summary>
    public void SetModelRank()
    {
        int step = ZenveRix.LocalString<PVPData, ED_PvpData>.instance.Stage;
        this.modelRank=StaticJson<StaticVersusRank>.Instance().GetModelByStage(step);
        if(modelRank==null)
        {
            Debug.Log("modelrank is null " + step);
        }
    }
    /// <summary>
    /// Called for every rhythm tip event during a dance battle; each call adds the current GetCharm
    /// value to the battle score.
    /// </summary>
    void OnDancerAnim(int index )
    {
        this.curScore+=GetCharm();
    }
    /// <summary>
    /// Roles read from stored data at battle start; GetCharm and the miss bonus take their charm
    /// values from these.
    /// </summary>
    List<ModelRole> curRoles=new List<ModelRole>();
    /// <summary>
    /// Sets the battle's score scale from both teams' charm and the music's event counts.
    /// DanceFlowEnter calls it before resetting curScore.
    /// </summary>
    void InitRoleData()
    {      
        curRoles=LocalString<PVPData, ED_PvpData>.instance.curRoles;
        sumCharm = 0;
        for (int i = 0; i < curRoles.Count; i++)
        {
            sumCharm += curRoles[i].sampleCharm;
        }
        int sumEventCount = Singleton<RhythmFlowCtrl>.instance.GetSumEventCount();
        int parterSumSpeed = ZenveRix.LocalString<PVPServerData, ED_ServerData>.instance.sumCharm;
        // Example: an own sumCharm of 100 and an opponent's 140 average to 120; with 50 events,
        // sliderMaxScore is 6000.
        sliderMaxScore = Mathf.RoundToInt((this.sumCharm + parterSumSpeed) / 2f * sumEventCount);
        int sumOperateTriggCount = Singleton<RhythmFlowCtrl>.instance.GetSumTriggerCount();
        var operateParam= GlobalParms.GetFloat("pvp_operate_parm");
        // sliderMaxScore / sumOperateTriggCount is integer division and truncates before the
        // parameter is applied: 6000 / 40 = 150, and with pvp_operate_parm at 0.5, operateScore is
        // 75.
        operateScore = Mathf.RoundToInt(sliderMaxScore / sumOperateTriggCount *operateParam);
        // Editor-only log of the event counts and of the totals each side could reach.
        if(Application.isEditor)
        {
            Debug.Log("当前音乐事件数：" + sumEventCount +
                "\t玩家分：" + this.sumCharm + "\t总分：" + sumEventCount * this.sumCharm +
                "\n\t对方分：" + parterSumSpeed + "\t总分：" + sumEventCount * parterSumSpeed +
                "\n\t总操作事件数：" + sumOperateTriggCount + "\t总操作分" + operateScore * sumOperateTriggCount);
        }
    }
    /// <summary>
    /// Any non-miss combo level adds the skill's flat bonus, the combo table value and
    /// operateScore. A Miss can still add charm through a 尬舞中每次miss也会获得魅力 skill.
    /// </summary>
    void OnCombo(int combo)
    {
        if(Singleton<ComboManager>.instance.curComboLevel!=ComboType.Miss)
        {
            int addValue = 0;
            var skill1=GetSkill(BuffType.尬舞中的Combo加成绝对值);
            if(skill1!=null)
            {
                addValue+=(int ) skill1.addValue;
                Debug.Log("尬舞中的Combo加成绝对值 " + addValue);
            }
            addValue+=ComboManager.GetComboAddValue(combo ,Singleton<ComboManager>.instance.curComboLevel);
            addValue+=PVPPlayerManager.operateScore;
            this.curScore+=addValue;
        }
        else
        {
            var skill2=GetSkill(BuffType.尬舞中每次miss也会获得魅力);
            if(skill2!=null)
            {
                int skillRole2 = 0;
                // The loop keeps the last role whose level skill has this buff type; if no role
                // matches, the bonus stays 0.
                foreach (var item in curRoles)
                {
                    if(item.modelLvskill.skill.buffType==BuffType.尬舞中每次miss也会获得魅力)
                    {
                        skillRole2 = item.modelLvdmg.FinalCharm;
                    }
                }
                // addValue is taken as a percent of that role's FinalCharm and truncated:
                // FinalCharm 200 with addValue 30 gives 60.
                skillRole2=(int)( skillRole2 * skill2.addValue/100f);
                this.curScore+=skillRole2;
            }
        }
    }
    /// <summary>
    /// Team charm is scaled by the sum of the combo factor, charmFactor from repeated hits, a
    /// random share up to the 尬舞中击中后该角色的魅力浮动 percent, and danceFactor.
    /// </summary>
    public int GetCharm()
    {
        int charm = 0;
        foreach (var item in curRoles)
        {
            charm += item.modelLvdmg.FinalCharm;
        }
        var addPercenter = ComboManager.GetAddFactorByComboType(
            Singleton<ComboManager>.instance.curCombo, Singleton<ComboManager>.instance.curComboLevel);
        addPercenter += charmFactor;
        var skillRole5=GetSkill(BuffType.尬舞中击中后该角色的魅力浮动);
        if(skillRole5!=null)
        {
            // A float range between 0 and addValue/100, so this bonus differs from call to call.
            var percent = UnityEngine.Random.Range(0f, skillRole5.addValue / 100f);
            addPercenter += percent;
        }
        // danceFactor is boosted only when it is nonzero. The skill scales it by its percent, so
        // 0.1 with addValue 50 becomes 0.15.
        float factor = danceFactor;
        if (factor != 0 )
        {
            var skillRole3 = GetSkill(BuffType.尬舞中在配置的舞曲种类下魅力);
            if (skillRole3 != null)
            {
                Debug.Log("尬舞中在配置的舞曲种类下魅力" + skillRole3.addValue + "%  原本加成 " + factor);
                factor *= (1 + skillRole3.addValue / 100f);
                Debug.Log("最终加成的百分比 " + factor);
            }
        }
        // Example: roles totalling 300 charm, with addPercenter 0.2 and factor 0.15, give
        // round(300 × 1.35) = 405.
        charm = Mathf.RoundToInt(charm * (1f + addPercenter + factor));
        return charm;
    }
    /// <summary>
    /// Stores the role in the team slot and saves at once; battles pick it up when DanceFlowEnter
    /// next reads curRoles.
    /// </summary>
    public void ReplaceRole(ModelRole m, int index)
    {
        LocalString<PVPData, ED_PvpData>.instance.SetPos(index, m);
        LocalString<PVPData, ED_PvpData>.instance.SaveData();
    }
    /// <summary>
    /// Stores the action in the slot and saves at once; curActions is read again at the next
    /// DancerBattle entry.
    /// </summary>
    public void ReplaceAction(ModelRoleDance m, int index)
    {
        LocalString<PVPData, ED_PvpData>.instance.SetAction(index, m);
        LocalString<PVPData, ED_PvpData>.instance.SaveData();
    }
    public bool IsUnlockActionSlot(int index)
    {
        return true;
    }
    /// <summary>
    /// Adds experience and levels up at most once per call. With NextExp 100 and 90 stored, adding
    /// 250 stores 240 and raises the level by one, leaving the surplus for a later call.
    /// </summary>
    public void AddExp(int exp)
    {
        int value = LocalString<PVPData, ED_PvpData>.instance.GetInt(ED_PvpData.Exp);
        value += exp;
        // A NextExp of 0 means there is no next entry, so experience simply accumulates with no
        // level change.
        if (NextExp!=0&&value >= NextExp)
        {
            value -= NextExp;
            // The level is raised before modelVersus is read, so the skill and action rewards
            // below come from the newly reached entry.
            this.level++;
            LocalString<PVPData, ED_PvpData>.instance.SetData(ED_PvpData.Exp, value.ToString());
            var v = modelVersus;
            if(v!=null)
            {
                if (v.modelSkill != null)
                {
                    BuffModelManager.AddPassiveSkill(v.modelSkill);
                }
                if (v.action != 0)
                {
                    LocalListInt<RoleActionData, ED_RoleAction>.instance.AddAction(v.action);
                    LocalListInt<RoleActionData, ED_RoleAction>.instance.SaveData();
                }
            }                       
            Debug.Log("等级发生了变化 ");
            if (eventOnLevel!=null)
            {
                eventOnLevel(this.level);
            }
        }
        else
        {
            LocalString<PVPData, ED_PvpData>.instance.AddInt(ED_PvpData.Exp, exp);
        }
        LocalString<PVPData, ED_PvpData>.instance.SaveData();
        // eventOnExp receives the amount added, not the new total.
        if (eventOnExp!=null)
        {
            eventOnExp(exp);
        }
    }
    /// <summary>
    /// Moves flowers and the stage, where a smaller stage number is the better rank. Passing the
    /// rank's flower cap lowers the stage number, and dropping below zero raises it unless the rank
    /// IsHold.
    /// </summary>
    public void AddFlower(int flower)
    {
        int flowerTemp = LocalString<PVPData, ED_PvpData>.instance.Flower;
        int stageTemp = LocalString<PVPData, ED_PvpData>.instance.Stage;
        int originStageTemp = stageTemp;
        flowerTemp +=flower;
        // Example: with a cap of 5 and 4 stored, +2 gives 6, so 1 flower carries over and the
        // stage goes from 10 to 9. A cap of 0 lets flowers accumulate with no stage change.
        if (flowerTemp > modelRank.Flower)
        {
            //大于该段位最高点时
            if (modelRank.Flower != 0)
            {
                flowerTemp -= modelRank.Flower;
                stageTemp--;
            }
        }
        else if (flowerTemp < 0)
        {
            // IsHold ranks floor flowers at 0. Otherwise the stage number goes up by one and the
            // deficit is taken from the old rank's cap, so -1 with a cap of 5 becomes 4.
            if (modelRank.IsHold)
            {
                flowerTemp = 0;
            }
            else
            {
                stageTemp++;
                flowerTemp += modelRank.Flower;
            }
        }
        LocalString<PVPData, ED_PvpData>.instance.SetData(ED_PvpData.PVPFlower, flowerTemp.ToString());
        if(originStageTemp!=stageTemp)
        {
            LocalString<PVPData, ED_PvpData>.instance.SetData(ED_PvpData.PVPStage, stageTemp.ToString());
            Debug.Log("阶段变化 了 "+ originStageTemp +" -> " + stageTemp);
            // modelRank is refreshed for the new stage, which fires eventOnRank.
            this.modelRank = StaticJson<StaticVersusRank>.Instance().GetModelByStage(stageTemp);
            int highstage = LocalString<PVPData, ED_PvpData>.instance.GetInt(ED_PvpData.HighStage);
            // HighStage keeps the smallest stage number reached. Reaching a new one stores it,
            // unlocks that rank's music, fires eventOnHighStage and records the statistic.
            if (highstage > stageTemp)
            {
                Debug.Log("最高的阶段变化 了 " + stageTemp + " -> " + highstage);
                LocalString<PVPData, ED_PvpData>.instance.SetData(ED_PvpData.HighStage, stageTemp.ToString());
                var musics=StaticJson<StaticVersusRank>.Instance().GetModelByStage(stageTemp).music;
                if (musics.Length > 0)
                {
                    LocalString<PVPData, ED_PvpData>.instance.AddNewMusicIds(musics);
                }
                if (eventOnHighStage != null)
                {
                    eventOnHighStage(stageTemp);
                }
                LocalString<StatisticsData, E_Statistic>.instance.SetData(E_Statistic.FinishedPvpStep,stageTemp.ToString());
            }
            if (eventOnStage != null)
            {
                eventOnStage(stageTemp);
            }
        }
        // Marks the player record for upload after every flower change.
        Singleton<AV_Manager>.instance.needUploadPlayer = true;
        LocalString<PVPData, ED_PvpData>.instance.SaveData();
        if(eventOnFlower!=null)
        {
            eventOnFlower(flowerTemp);
        }
        if (eventOnAddFlower != null)
        {
            eventOnAddFlower(flower);
        }
        
    }
    /// <summary>
    /// Adds to the stored total score, clamps the result at 0 when negative amounts would take it
    /// below zero, and announces the new total rather than the amount added.
    /// </summary>
    public void AddScore(int score)
    {
        int value = LocalString<PVPData, ED_PvpData>.instance.GetInt(ED_PvpData.Score);
        value += score;
        if (value < 0)
        {
            value = 0;
        }
        LocalString<PVPData, ED_PvpData>.instance.SetData(ED_PvpData.Score, value.ToString());
        if (eventOnScore != null)
        {
            eventOnScore(value);
        }
        Singleton<AV_Manager>.instance.needUploadPlayer = true;
    }
    /// <summary>
    /// Inspector values used by the context-menu test methods below.
    /// </summary>
    [SerializeField]
    int testAddExp=8;
    [SerializeField]
    [Range(0,20)]
    int testStep = 20;
    void TestSetScore()
    {
        
    }
    /// <summary>
    /// ContextMenu entries run from the component's Inspector menu in the Unity editor.
    /// </summary>
    [ContextMenu("尬舞经验增加")]
    public void KMDebug()
    {
        AddExp(testAddExp);
    }
    [ContextMenu("尬舞大红花+2")]
    void TestAddFlower()
    {
        AddFlower(2);
    }
    [ContextMenu("尬舞大红花-2")]
    void TestNavFlower()
    {
        AddFlower(-2);
    }
    [ContextMenu("设置段位")]
    void TestSetStep()
    {
        TestSetStep(testStep);
    }
    /// <summary>
    /// 临时的测试方法
    /// </summary>
    public void TestSetStep(int step)
    {
        // Writes the stored stage and fires eventOnStage only; modelRank and HighStage stay as
        // they were until SetModelRank or AddFlower runs.
        LocalString<PVPData, ED_PvpData>.instance.SetData(ED_PvpData.PVPStage, step.ToString());
        if (eventOnStage != null)
        {
            eventOnStage(step);
        }
    }
    public void KMEditor()
    {
        Debug.Log(" ---------KMEditor----------", gameObject);
    }

    /// <summary>
    /// Skills active in the current dance battle, rebuilt at each DancerBattle entry from the
    /// roles' dance skills and each action's skill01.
    /// </summary>
    public List<ModelPassiveSkill> curDanceSkill=new List<ModelPassiveSkill>();
    /// <summary>
    /// Each action's skill02, used only to compute danceFactor.
    /// </summary>
    public List<ModelPassiveSkill> negativeActionSkill= new List<ModelPassiveSkill>();
    /// <summary>
    /// Returns the first active skill with the buff type, or null; later skills of the same type
    /// are never reached.
    /// </summary>
    public ModelPassiveSkill GetSkill(BuffType bt)
    {
        for (int i = 0; i < curDanceSkill.Count; i++)
        {
            if(curDanceSkill[i].buffType==bt)
            {
                return curDanceSkill[i];
            }
        }
        return null;
    }
    public int missCount { private set; get; }
    /// <summary>
    /// Display total for skill75's countdown, passed to eventOnSkillTime.
    /// </summary>
    float timeMax75 = 300;
    /// <summary>
    /// Static timed skill shared by every instance; BuffModelManager holds it while time75 is above
    /// 0.
    /// </summary>
    static ModelPassiveSkill skill75=new ModelPassiveSkill (700015,0);
    /// <summary>
    /// Remaining ticks for skill75; each battle win with the matching skill adds 300.
    /// </summary>
    float time75=0;
    public BasicValue coin { private set; get; }
    /// <summary>
    /// Extra charm fraction gained from repeated-hit bonuses in this battle, reset at DancerBattle
    /// entry.
    /// </summary>
    float charmFactor;
    /// <summary>
    /// Music factor of the active dance and action skills for the current song, computed at
    /// DancerBattle entry.
    /// </summary>
    float danceFactor;
    /// <summary>
    /// True when any equipped action's skill01 has a positive factor for the current music;
    /// reported at battle end.
    /// </summary>
    bool isRightAciton = false;
    /// <summary>
    /// Hit counter for the 尬舞中每次击中特定等级使队伍魅力 bonus; every 8th counted hit adds to charmFactor.
    /// </summary>
    int 尬舞中每8次完美会使队伍魅力提高Count=0 ;
    /// <summary>
    /// Subscribes to battle flow changes and to the timer tick; OnDestroy removes both
    /// subscriptions.
    /// </summary>
    void StartSkill()
    {
        skill75.SetIconToDefault();
        BattleFlow.eventOnFlowEnter += DanceFlowEnter;
        TimeManager.eventOnTimming += Timming;
    }
    /// <summary>
    /// Counts skill75 down by one per tick whatever value is passed, reports progress, and removes
    /// the skill when the count reaches 0.
    /// </summary>
    void Timming(float cur)
    {
        if (time75 > 0)
        {
            time75 -= 1;
            if (eventOnSkillTime != null)
            {
                eventOnSkillTime(skill75, time75, timeMax75);
            }
            if (time75 <= 0)
            {
                BuffModelManager.RemovePassiveSkill(skill75);
                if (eventRemoveSkill != null)
                {
                    eventRemoveSkill(skill75);
                }
            }
        }
    }
    public static DelOn eventFinishedOnRightAction;
    bool isFullCombo = false;
    public static DelOn eventFullCombo;
    public static DelOnSkill eventAddSkill;
    public static DelOnSkill eventRemoveSkill;
    public static DelOnSkillTime eventOnSkillTime;
    /// <summary>
    /// Guards against subscribing the battle handlers twice when DancerBattle is entered again
    /// without leaving it.
    /// </summary>
    bool isAddedEvent = false;
    /// <summary>
    /// Entering DancerBattle subscribes the battle handlers and resets all per-battle state. Any
    /// other flow type unsubscribes them, so the handlers run only during a dance battle.
    /// </summary>
    void DanceFlowEnter(BattleFlowType tp)
    {
        
        if (tp == BattleFlowType.DancerBattle)
        {
            if (!isAddedEvent)
            {
                isAddedEvent = true;
                RhythmFlowCtrl.eventOnAllTipEvent += OnDancerAnim;
                BattleManager.eventOnNormal += OnDanceClick;
                BattleFlow.eventOnDancerFlowFinished += OnDanceFlowFinished;
                ComboManager.eventOnHit += OnComboHit;
                ComboManager.eventOnCombo += OnCombo;
            }
            // Each battle starts as a full combo until OnComboHit sees a miss.
            this.isFullCombo = true;
            isRightAciton = false;
            missCount = 0;
            charmFactor = 0;
            danceFactor = 0;
            curDanceSkill.Clear();
            negativeActionSkill.Clear();
            foreach (var item3 in LocalString<PVPData, ED_PvpData>.instance.curRoles)
            {
                if (item3.modelLvskill.isDanceSkill)
                {
                    this.curDanceSkill.Add(item3.modelLvskill.skill);
                }
            }
            foreach (var item in LocalString<PVPData, ED_PvpData>.instance.curActions)
            {
                this.curDanceSkill.Add(item.skill01);
                this.negativeActionSkill.Add(item.skill02);
                // Each action's skill01 is checked on its own against the current music to decide
                // isRightAciton.
                if (Singleton<RhythmFlowCtrl>.instance.modelMusic.GetFactor(new ModelPassiveSkill[] { item.skill01 }) > 0)
                {
                    isRightAciton = true;
                }
            }
            // danceFactor sums the music factors of the positive and the negative skill lists.
            danceFactor = Singleton<RhythmFlowCtrl>.instance.modelMusic.GetFactor(this.curDanceSkill.ToArray());
            danceFactor += Singleton<RhythmFlowCtrl>.instance.modelMusic.GetFactor(this.negativeActionSkill.ToArray());
            coin = new BasicValue(0);
            // InitRoleData runs before the score reset, so sliderMaxScore and operateScore are
            // ready when listeners receive the 0 score.
            InitRoleData();
            curScore = 0;
        }
        else
        {
            if (isAddedEvent)
            {
                isAddedEvent = false;
                RhythmFlowCtrl.eventOnAllTipEvent -= OnDancerAnim;
                BattleManager.eventOnNormal -= OnDanceClick;
                BattleFlow.eventOnDancerFlowFinished -= OnDanceFlowFinished;
                ComboManager.eventOnHit -= OnComboHit;
                ComboManager.eventOnCombo -= OnCombo;
            }
        }
    }
    /// <summary>
    /// While the skill is active, every triggerParm-th click drops gold: with triggerParm 5, that
    /// is clicks 5, 10, 15 and so on. A triggerParm of 0 drops nothing.
    /// </summary>
    void OnDanceClick()
    {
        var skill=this.GetSkill(BuffType.尬舞中每n次击中获得金币);
        if(skill!=null)
        {
            curClickCount++;
            if (skill.triggerParm != 0 && curClickCount >= skill.triggerParm && curClickCount % skill.triggerParm == 0)
            {
                DropCtrl.Draw(DropType.Gold, skill.Value, 1, Vector3.zero, false, -1, false);
            }
        }
    }
    /// <summary>
    /// Pays the battle-end rewards. A win can extend work time, start or extend skill75, add coin
    /// and report a full combo; a loss can grant gold of at least 1.
    /// </summary>
    void OnDanceFlowFinished(bool isWin)
    {
        
        if(isWin)
        {
            var m = this.GetSkill(BuffType.尬舞中每赢得一场比赛额外延长本次工作时间n分钟);
            if (m != null)
            {
                // addValue is in minutes, so 2 becomes 120 seconds.
                Singleton<WheelSkillManager>.instance.AddTime((int)(m.addValue * 60));
            }
            m=this.GetSkill(BuffType.尬舞中每赢得一场比赛使总产能提升分钟);
            if(m!=null)
            {
                // skill75 is registered only once. Further wins only add 300 ticks, so its value
                // stays the one set when it was first added.
                if(!BuffModelManager.ContainSkill(skill75))
                {
                    skill75.SetValue(m.addValue);
                    BuffModelManager.AddPassiveSkill(skill75);
                    if (eventAddSkill != null)
                    {
                        eventAddSkill(skill75);
                    }
                }
                time75 += 300;
            }
            if(coin>0)
            {
                LocalString<HeroData, E_HeroAttribute>.instance.AddBasicValue(E_HeroAttribute.Gold,new BasicValue(coin));
            }
            if(Application.isEditor)
            {
                Debug.Log("是否是满连！！！~~" + this.isFullCombo);
            }
            if(isFullCombo&&eventFullCombo!=null)
            {
                eventFullCombo();
            }
        }
        else
        {
            var m = this.GetSkill(BuffType.尬舞中每输掉一场比赛会获得金币);
            if(m!=null)
            {
                coin = m.Value;
                // The loss payout is raised to at least 1 gold.
                if(coin<1)
                {
                    coin = new BasicValue(1);
                }
                LocalString<HeroData, E_HeroAttribute>.instance.AddBasicValue(E_HeroAttribute.Gold, coin);
            }
        }
        // Reported after either outcome when a matching action was equipped.
        if(isRightAciton)
        {
            if (eventFinishedOnRightAction != null)
            {
                eventFinishedOnRightAction();
            }
        }
    }
    /// <summary>
    /// A miss raises missCount, ends the full combo and returns before the gold payout. Good and
    /// Great get only the gold, and other hit types also feed the charm counter.
    /// </summary>
    void OnComboHit(ComboType tp)
    {
        if(tp==ComboType.Miss)
        {
            missCount++;
            isFullCombo = false;
            return;
        }
        else if(tp==ComboType.Good)
        {
            
        }
        else if (tp == ComboType.Great)
        {
            
        }
        else
        {
            var m = this.GetSkill(BuffType.尬舞中每次击中特定等级使队伍魅力);
            if (m != null)
            {
                尬舞中每8次完美会使队伍魅力提高Count++;
                // A count above 7 that divides by 8 means the 8th, 16th hit and so on; with
                // addValue 5, each adds 0.05 to charmFactor.
                if (尬舞中每8次完美会使队伍魅力提高Count >7 && (尬舞中每8次完美会使队伍魅力提高Count % 8) == 0)
                {
                    charmFactor += (m.addValue / 100f);
                }
            }
        }
        var skill=this.GetSkill(BuffType.尬舞中每n次击中获得金币);
        if(skill!=null)
        {
            // Gold per hit is the current level's normal enemy drop times the addValue percent,
            // with a minimum of 1.
            BasicValue coins = ModelEnemy.GetNormalDrop(LevelData.GetLevelNum ()) * (double)skill.addValue / 100d;
            if(coins<new BasicValue(1))
            {
                coins = new BasicValue(1);
            }
            LocalString<HeroData, E_HeroAttribute>.instance.AddBasicValue(E_HeroAttribute.Gold,coins);
        }
    }
    /// <summary>
    /// Editor test path that repeats the win reward with a fixed value of 15.
    /// </summary>
    public void TestAddSkill75()
    {
        if (!BuffModelManager.ContainSkill(skill75))
        {
            skill75.SetValue(15);
            BuffModelManager.AddPassiveSkill(skill75);
            if (eventAddSkill != null)
            {
                eventAddSkill(skill75);
            }
        }
        time75 += 300;
    }
}
