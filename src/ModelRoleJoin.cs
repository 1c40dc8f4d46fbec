/// <summary>
/// 接口, 队友数据
/// </summary>
public class ModelRoleJoin : ModelBase<StaticRoleJoin>
{
    public ModelRoleJoin(int id)
    {
        // Id 0 means no teammate, so no template is set.
        if (id != 0)
        {
            SetTemplateID(id);
        }
    }

    /// <summary>
    /// 队友介绍
    /// </summary>
    public string Info
    {
        get
        {
            // A role without a teammate returns fixed text instead of reading the table.
            if (templateID == 0)
            {
                return "该角色没有队友";
            }
            return GetStr("info");
        }
    }

    /// <summary>
    /// 队友技能
    /// </summary>
    private string StrSkill
    {
        get
        {
            return GetStr("skill");
        }
    }
}
