/// <summary>
/// 融资商店的技能id
/// </summary>
public class StaticVersusSkill : StaticJson<StaticVersusSkill>
{
    /// <summary>
    /// The Skillid column for each row, in allID order; it stays null until ReadData runs.
    /// </summary>
    public int[] skillIds
    {
        get; private set;
    }

    protected override void ReadData()
    {
        base.ReadData();
        skillIds = new int[allID.Length];
        for (int i = 0; i < allID.Length; i++)
        {
            skillIds[i] = GetInt(allID[i], "Skillid");
        }
    }

    /// <summary>
    /// 融资商店的图标
    /// </summary>
    /// <param name="id">融资商店的id</param>
    /// <returns></returns>
    public string GetRebornIcon(int id)
    {
        // Reads the iconres column of the row with this id.
        return GetStr(id, "iconres");
    }
}
