/// <summary>
/// Binds achievement template data to its own StaticJson singleton.
/// </summary>
public class StaticAchievement : StaticJson<StaticAchievement>
{
}
