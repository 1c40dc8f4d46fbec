/// <summary>
/// Wraps one versus-level record chosen by its ID. Every property reads one named field of that
/// record through GetInt or GetStr on each access. The role and action fields are ids that are
/// resolved on demand through RoleData and StaticRoleDance, and a zero id yields null. The skill
/// field is read once in the constructor to build the passive skill.
/// </summary>
public class ModelVersus : ModelBase<StaticVersus>
{
    public ModelVersus(int id)
    {
        this.SetTemplateID(id);
        // "0" in the skill field means no skill, and modelSkill then stays null, so callers must
        // null-check it.
        if(skill != "0")
        {
            modelSkill = new ModelPassiveSkill(skill);
        }
    }

    public ModelPassiveSkill modelSkill
    {
        get;private set;
    }

    public int exp
    {
        get
        {
            return GetInt("exp");
        }
    }
    public int skillbox
    {
        get
        {
            return GetInt("skillbox");
        }
    }
    public string skill
    {
        get
        {
            return GetStr("skill");
        }
    }
    public int role
    {
        get
        {
            return GetInt("role");
        }
    }
    public int action
    {
        get
        {
            return GetInt("action");
        }
    }
    public int diamond
    {
        get
        {
            return GetInt("diamond");
        }
    }
    public int reborn
    {
        get
        {
            return GetInt("reborn");
        }
    }
    public ModelRole modelRole
    {
        get
        {
            // A zero role id means the level grants no role; null is returned without calling
            // RoleData.
            if(role == 0)
            {
                return null;
            }
            return RoleData.instance.GetRole(role);
        }
    }
    public ModelRoleDance modelAction
    {
        get
        {
            if (action == 0)
            {
                return null;
            }
            return StaticRoleDance.Instance().GetModel(action);
        }
    }
}
