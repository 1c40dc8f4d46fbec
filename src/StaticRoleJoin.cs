/// <summary>
/// Teammate table whose rows ModelRoleJoin selects by the role's join column.
/// </summary>
public class StaticRoleJoin : StaticJson<StaticRoleJoin>
{
    public StaticRoleJoin() { }
}
