/// <summary>
/// Skill table whose rows ModelRoleLvskill reads by role template id.
/// </summary>
public class StaticRoleLvskill : StaticJson<StaticRoleLvskill>
{
    public StaticRoleLvskill() { }
}
