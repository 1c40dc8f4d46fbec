/// <summary>
/// Upgrade table keyed by level; GetSumCountByLevel adds lvneed for levels 1 to level-1, such as
/// rows 1 and 2 for level 3, and returns 0 for level 1.
/// </summary>
public class StaticRoleLvup : StaticJson<StaticRoleLvup>
{
    public StaticRoleLvup() { }

    /// <summary>
    /// 获取当前等级即之前等级所需碎片总和
    /// </summary>
    public static int GetSumCountByLevel(int level)
    {
        if (level == 1)
        {
            return 0;
        }
        int value = 0;
        for (int i = 1; i < level; i++)
        {
            value += Instance().GetInt(i, "lvneed");
        }
        return value;
    }
}
