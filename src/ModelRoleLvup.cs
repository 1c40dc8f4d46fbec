/// <summary>
/// 角色升级
/// </summary>
public class ModelRoleLvup : ModelBase<StaticRoleLvup>
{
    /// <summary>
    /// 品质
    /// </summary>
    private int quality = 1;

    public ModelRoleLvup(int qua, int level)
    {
        this.quality = qua;
        // The template id is the level itself, one row per level.
        SetTemplateID(level);
    }

    /// <summary>
    /// 级别
    /// </summary>
    private int level
    {
        get
        {
            return templateID;
        }
    }

    /// <summary>
    /// 按照品质不一 消耗的碎片数
    /// </summary>
    public string GetCostStr()
    {
        // Quality selects the column in reverse order: quality 1 reads cost3 and quality 3 reads
        // cost1.
        string value = GetStr("cost" + (4 - quality));
        return value;
    }

    /// <summary>
    /// 是否到达当前品质的最大等级
    /// 如果为-1则表示已经达到最大等级
    /// </summary>
    public bool IsMaxLevel()
    {
        string value = GetCostStr();
        // A "-1" cost means this quality cannot go past this level.
        return value.Contains("-1");
    }

    /// <summary>
    /// 输出满级
    /// </summary>
    public string GetMaxLvText()
    {
        return "满级";
    }

    /// <summary>
    /// 执行升级所需碎片
    /// </summary>
    public int needCount
    {
        get
        {
            return GetInt("lvneed");
        }
    }

    public void SetLevel(int lv)
    {
        SetTemplateID(lv);
    }
}
