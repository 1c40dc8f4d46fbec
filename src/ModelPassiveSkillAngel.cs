/*
 * Holds one angel skill table row and derives its behaviour: zero time makes it permanent, skill
 * id 700044 makes it a tap-count skill, 700045 an auto-attack skill, and anything else a plain
 * buff. GetSkill turns it into a ModelPassiveSkill, and the tap counter lives on this object.
 */
using UnityEngine;

public class ModelPassiveSkillAngel : ModelBase<StaticPassiveSkillAngel> {
    int tapParam;   // tap计数器
    public int fsCount = 1;   // 每次开启施放的次数
    public int atkCountPerSecond = 1;   // 每秒施放的次数
    float factor = 1f;   // 伤害因子
    float value;     // 攻击力因子？ 伤害因子？ 影响力？

    /// <summary>
    /// A comma-separated value1 is split by kind. For a tap-count skill, "150,10" gives factor 1.5
    /// and a drop every 10 taps. For an auto-attack skill, "2,50,4" gives count 2, factor 0.5 and 4
    /// attacks per second. Without a comma the whole string becomes value; with one, value stays 0.
    /// </summary>
    public ModelPassiveSkillAngel(int id) {
        SetTemplateID(id);
        string str = GetStr("value1");
        if(str.Contains(",")) {
            string[] strs = str.Split(',');
            if(IsTapCountSkill()) {
                factor = int.Parse(strs[0]) / 100f;
                tapTrigger = int.Parse(strs[1]);
            } else if(IsAutoAtkSkill()) {
                fsCount = int.Parse(strs[0]);
                factor = int.Parse(strs[1]) / 100f;
                atkCountPerSecond = int.Parse(strs[2]);
            }
        } else {
            value = float.Parse(str);
        }
    }
    /// <summary>
    /// 因为普通掉落值是动态的，有时候需要时再获取
    /// </summary>
    public string Info {
        get {
            string str = GetStr("info");
            if(IsTapCountSkill()) {
                // The /n placeholder becomes the gold drop at the current level, read at call
                // time.
                str = str.Replace("/n", GetBValue() + "");
            }
            return str;
        }
    }

    public int tapTrigger { get; private set; }
	
    public float rare { get { return GetFloat("rare"); } }
    /// <summary>
    /// Seconds between attacks, not a rate: 4 per second gives 0.25.
    /// </summary>
    public float atkPerSecond { get { return 1f / atkCountPerSecond; } }
    int skillid { get { return GetInt("skillid1"); } }

    public float time { get { return GetFloat("time"); } }

    public float GetValue() {
        return value;
    }

    /// <summary>
    /// 是融资前的技能
    /// </summary>
    /// <returns></returns>
    public bool IsRebornSkill() {
        return time == 0;
    }

    public bool IsBuffSkill() {
        return !IsTapCountSkill() && !IsAutoAtkSkill();
    }

    public bool IsTapCountSkill() {
        return skillid == 700044;
    }

    public bool IsAutoAtkSkill() {
        return skillid == 700045;
    }

    /// <summary>
    /// 获得数值 
    /// </summary>
    /// <returns></returns>
    public BasicValue GetBValue() {
        // Values are read at call time, so they follow the current level and hero attack; plain
        // buffs get 0.
        BasicValue bv = new BasicValue(0);
        if(IsTapCountSkill()) {
            // 小怪的金币掉落量
            bv = ModelEnemy.GetNormalDrop(LevelData.GetLevelNum());
        } else if(IsAutoAtkSkill()) {
            // 基础攻击力
            bv = Singleton<Hero>.instance.DefaultAtk * (double)factor;
        }
        return bv;
    }
    /// <summary>
    /// 获取buff
    /// </summary>
    public ModelPassiveSkill GetSkill() {
        // Builds a new skill on every call, and for tap and auto-attack skills the value set here
        // is a snapshot taken now. An icon_res of "0" selects the default icon.
        ModelPassiveSkill skill = null;
        skill = new ModelPassiveSkill(skillid, value);
        if(!IsBuffSkill()) {
            // 非buff技能 设置值
            skill.SetBasicValue(GetBValue(), null);
        }
        string res = GetStr("icon_res");
        if(res != "0") {
            skill.SetIconRes(res);
        } else {
            skill.SetIconToDefault();
        }
        return skill;
    }

    /// <summary>
    /// 检查 计数器记录并处理 是否施放技能
    /// </summary>
    /// <returns></returns>
    public bool CheckTapCount() {
        // Counts one tap and returns true on every tapTrigger-th call, resetting the count to 0.
        tapParam++;
        if(tapParam >= tapTrigger) {
            tapParam = 0;
            return true;
        }
        return false;
    }
}
