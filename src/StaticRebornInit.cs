/// <summary>
/// Static lookups into the reborn tier table, where rows 1 to 4 are the four tiers, for coin bonus,
/// hero speed, floor coin target, title and description; GetRebornC returns the integer rebornc
/// column as a float.
/// </summary>
public class StaticRebornInit : StaticJson<StaticRebornInit>
{
    public static float GetRebornC(int advance)
    {
        return StaticRebornInit.Instance().GetInt(advance, "rebornc");
    }
    public static int GetActorspd(int advance)
    {
        return StaticRebornInit.Instance().GetInt(advance, "actorspd");
    }
    public static int GetTarget(int id)
    {
        return StaticRebornInit.Instance().GetInt(id, "target");
    }
    public static string GetTitle(int id)
    {
        return StaticRebornInit.Instance().GetStr(id, "title");
    }
    public static string GetDesc(int id)
    {
        return StaticRebornInit.Instance().GetStr(id,"desc");
    }
}
