/// <summary>
/// Quality bonus table with rows keyed by quality and columns named lv plus the level, holding
/// percent values. GetFactor turns a value into a fraction clamped at 0, so 15 becomes 0.15. The
/// two description methods build floor output text; the second appends the increase to the next
/// level, so 10 and 15 give ↑5%. Both wrap the text in a color chosen for quality 1, quality 2 or
/// any other quality.
/// </summary>
public class StaticRoleLvqadd : StaticJson<StaticRoleLvqadd>
{
    public StaticRoleLvqadd() { }

    public static float GetFactor(int qua, int level)
    {
        float value = Instance().GetFloat(qua, "lv" + level);
        value /= 100;
        if (value < 0)
        {
            value = 0;
        }
        return value;
    }

    /// <summary>
    /// 获得品质加成描述, 一级显示绿色, 二级显示蓝色, 三级显示橙色
    /// </summary>
    /// <param name="qua"></param>
    /// <param name="level"></param>
    /// <returns></returns>
    public static string GetDesc(int qua, int level)
    {
        float value = Instance().GetFloat(qua, "lv" + level);
        string str = "楼层产能+" + value + "%";
        return GetDescEffValue(str, qua);
    }

    /// <summary>
    /// 输出其下级可增加的楼层产能百分比
    /// </summary>
    /// <param name="qua"></param>
    /// <param name="level"></param>
    /// <returns></returns>
    public static string GetDescAddValue(int qua, int level)
    {
        float value = Instance().GetFloat(qua, "lv" + level);
        string str = "楼层产能+" + value + "%";
        float valueAdd = Instance().GetFloat(qua, "lv" + (level + 1)) - value;

        str += "(<color=#1CFF43FF>↑" + valueAdd + "%</color>)";

        return GetDescEffValue(str, qua);
    }

    private static string GetDescEffValue(string str, int qua)
    {
        string value = "<color=#3CDFFFFF>";
        if (qua == 1)
        {
            value = "<color=#FFCA22FF>";
        }
        else if (qua == 2)
        {
            value = "<color=#FF2DABFF>";
        }

        value += str;
        value += "</color>";
        return value;
    }
}
