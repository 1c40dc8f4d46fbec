/*
 * Tracks the angel skills the player holds and applies them through a separate static buff model.
 * A skill with zero time is permanent: it is stored in curRebornSkills by template ID and written
 * to the save so Init can rebuild it, and OnReborn removes all of them. Any other skill becomes an
 * S_TimeCountSkill that Update counts down each frame and removes once its time goes negative.
 * Tap-count skills act through OnTap, auto-attack skills inside the countdown, and the rest as
 * buffs.
 */
using System.Collections.Generic;
using UnityEngine;

public class AngelSkillManager : Singleton<AngelSkillManager> {

    /// <summary>
    /// 增加天使技能时刷UI用
    /// </summary>
    /// <param name="skill"></param>
    public delegate void DelOnSkill(S_TimeCountSkill skill);
    public static DelOnSkill eventOnAddSkill;
    public static DelOnSkill eventOnRemoveSkill;

    /// <summary>
    /// 刷临时技能倒计时
    /// </summary>
    public delegate void DelOnSkillTime(ModelPassiveSkill skill, float curTime, float sumTime);
    public static DelOnSkillTime eventOnSkillTime;

    // 天使buff 是单独的模型  方便去除
    private static BuffModel buffModel = new BuffModel("Angel_Buffs");

    #region 临时技能
    /// <summary>
    /// Wraps one timed skill, whose time starts at the configured duration. angelSkill is the
    /// shared table model, so its tap counter is shared by every entry built from the same
    /// template.
    /// </summary>
    public class S_TimeCountSkill {
        public float time;  // 剩余时间
        public ModelPassiveSkill skill; // 附加的天使技能
        public ModelPassiveSkillAngel angelSkill;   // 天使技能数据
        public S_TimeCountSkill(ModelPassiveSkillAngel angelS) {
            angelSkill = angelS;
            skill = angelS.GetSkill();  // 根据配置获得技能
            time = angelS.time;         // 获得时间
        }

        float autoTime;

        /// <summary>
        /// 处理时间
        /// </summary>
        /// <returns>是否移除 （true:已到时间，移除此技能，false:未到时间，不处理）</returns>
        public bool Update() {
            // autoTime collects elapsed time and fires at most one auto attack per frame once it
            // passes atkPerSecond, which is the interval in seconds. With 4 attacks per second and
            // 0.1 s frames it reaches 0.3 on the third frame, attacks, and keeps 0.05.
            time -= Time.deltaTime;
            // 处理自动攻击
            if(angelSkill.IsAutoAtkSkill()) {
                autoTime += Time.deltaTime;
                if(autoTime >= angelSkill.atkPerSecond) {
                    autoTime -= angelSkill.atkPerSecond;
                    Singleton<BattleManager>.instance.AutoAttack(angelSkill.GetBValue());
                }
            }
            return time < 0;
        }
    }
    #endregion

    /// <summary>
    /// 原计划 放在这个列表的是 临时技能
    /// </summary>
    List<S_TimeCountSkill> curTimeCountSkills = new List<S_TimeCountSkill>();
    Dictionary<int, ModelPassiveSkill> curRebornSkills = new Dictionary<int, ModelPassiveSkill>();

    /// <summary>
    /// Rebuilds saved permanent skills: each saved ID and its accumulated value becomes a fresh
    /// skill registered in curRebornSkills and buffModel. IDs the static table does not have are
    /// skipped.
    /// </summary>
    protected override void Init() {
        base.Init();
        BattleManager.eventOnNormal += OnTap;
        // 从存档读取所有被动技能
        Dictionary<int, float> allSkills = ZenveRix.LocalString<AngelSkillData, ED_AngelData>.instance.dictSkills;
        foreach(KeyValuePair<int, float> item in allSkills) {
            ModelPassiveSkillAngel angelSkill = StaticJson<StaticPassiveSkillAngel>.Instance().GetSkillById(item.Key);
            if(angelSkill != null) {
                // get和add时说不定会存在值更复杂的技能
                ModelPassiveSkill skill = angelSkill.GetSkill();
                skill.SetValue(item.Value);
                curRebornSkills.Add(item.Key, skill);
                buffModel.AddPassiveSkill(skill);
            }
        }
    }

    void Start() {
        RebornManager.eventOnReborn += OnReborn;
    }

    void OnDestroy() {
        BattleManager.eventOnNormal -= OnTap;
        RebornManager.eventOnReborn -= OnReborn;
        // Empties the static buff model so no angel buff outlives this manager.
        buffModel.ClearSkills();
    }

    /// <summary>
    /// Only permanent skills are removed and the saved list is wiped, so Init after a rebirth
    /// starts with none; timed skills keep running.
    /// </summary>
    void OnReborn() {
        foreach(var item in curRebornSkills) {
            buffModel.RemovePassiveSkill(item.Value);
        }
        curRebornSkills.Clear();
        ZenveRix.LocalString<AngelSkillData, ED_AngelData>.instance.ClearSkill();
        ZenveRix.LocalString<AngelSkillData, ED_AngelData>.instance.SaveData();
    }

    /// <summary>
    /// For every timed tap-count skill the shared counter advances, and each tapTrigger-th tap
    /// drops gold worth the current normal enemy drop at the last input position. With tapTrigger
    /// 10, taps 1 to 9 do nothing and tap 10 drops and resets the counter.
    /// </summary>
    public void OnTap() {
        for(int i = 0; i < curTimeCountSkills.Count; i++) {
            S_TimeCountSkill item = curTimeCountSkills[i];
            if(item.angelSkill.IsTapCountSkill()) {
                if(item.angelSkill.CheckTapCount()) {
                    // 已达到点击次数
                    DropCtrl.Draw(DropType.Gold, item.angelSkill.GetBValue(), 2, InputListener.LastPos, false, -1f, false);
                }
            }
        }
    }

    /// <summary>
    /// 自动添加随机技能
    /// </summary>
    public void AddSkill() {
        var skill = StaticJson<StaticPassiveSkillAngel>.Instance().GetDropAngel();
        AddSkill(skill);
    }
    /// <summary>
    /// 添加天使掉落技能
    /// </summary>
    /// <param name="skill"></param>
    public void AddSkill(ModelPassiveSkillAngel skill) {
        if(skill == null) {
            Debug.Log("skill is null!!!!");
            return;
        }
        // A repeated ID adds its value onto the existing skill instead of registering a second
        // one; either way the save gets the value added and is written at once.
        if(skill.IsRebornSkill()) {
            // 是融资前的技能 直接写入存档
            int ID = skill.templateID;
            float value = skill.GetValue();
            if(curRebornSkills.ContainsKey(ID)) {
                buffModel.AddValueToPassiveSkill(curRebornSkills[ID], value);
            } else {
                ModelPassiveSkill sk = skill.GetSkill();
                curRebornSkills.Add(ID, sk);
                buffModel.AddPassiveSkill(sk);
            }
            ZenveRix.LocalString<AngelSkillData, ED_AngelData>.instance.AddSkill(ID, value);
            ZenveRix.LocalString<AngelSkillData, ED_AngelData>.instance.SaveData();
            Debug.Log("添加了融资前的技能 " + skill.templateID);
        } else {
            // 否则 加入临时技能
            S_TimeCountSkill newSkill = new S_TimeCountSkill(skill);
            curTimeCountSkills.Add(newSkill);
            if(skill.IsBuffSkill()) {
                // 如果是被动技能  就加到buff列表里
                buffModel.AddPassiveSkill(newSkill.skill);
            }
            if(eventOnAddSkill != null) {
                eventOnAddSkill(newSkill);
            }
        }
    }
    /// <summary>
    /// Removes the skill from buffModel only when AddSkill put it there as a buff.
    /// </summary>
    void RemoveSkill(S_TimeCountSkill stc) {
        // 临时技能只有一种被动技能 
        if(stc.angelSkill.IsBuffSkill()) {
            buffModel.RemovePassiveSkill(stc.skill);
        }
        curTimeCountSkills.Remove(stc);
        if(eventOnRemoveSkill != null) {
            eventOnRemoveSkill(stc);
        }
    }

    void Update() {
        // i only advances when the entry stays, because RemoveSkill shifts the next entry into
        // slot i. The time event fires before the countdown, so listeners see the time left at the
        // start of the frame.
        for(int i = 0; i < curTimeCountSkills.Count;) {
            S_TimeCountSkill item = curTimeCountSkills[i];
            if(eventOnSkillTime != null) {
                eventOnSkillTime(item.skill, item.time, item.angelSkill.time);
            }
            if(item.Update()) {
                RemoveSkill(item);
            } else {
                i++;
            }
        }
    }

    /// <summary>
    /// 货币掉落的数量受技能影响
    /// </summary>
    public static bool HasCashSkill() {
        // Only the first timed skill is inspected; false when the manager does not exist or no
        // timed skill is active.
        if(m_instance) {
            List<S_TimeCountSkill> skills = m_instance.curTimeCountSkills;
            if(skills.Count > 0)
                if(skills[0].skill.buffType == BuffType.现金掉落量) {
                    return true;
                }
        }
        return false;
    }

    #region GM
    public void KMDebug() {
        Debug.Log(" ---------KMDebug----------", gameObject);

    }

    public void KMEditor() {
        Debug.Log(" ---------KMEditor----------", gameObject);

    }

    public int testIndex;
    [ContextMenu("添加天使掉落技能")]
    public void GMAddSkill() {
        // Out-of-range indexes add nothing.
        var skill = StaticJson<StaticPassiveSkillAngel>.Instance().GetSkill(testIndex);
        if(skill != null) {
            AddSkill(skill);
        }
    }

    [ContextMenu("正常掉落函数")]
    public void GMDrop() {
        Debug.Log("未处理");
    }
    #endregion
}
