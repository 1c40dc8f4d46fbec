/*
 * Gives the reborn coins earned for a hero level by summing table rows up to that level, with
 * extra growth beyond the last row.
 */
using System.Collections.Generic;


/// <summary>
/// 重生积分修改为 重生融资币(金币)
/// </summary>
public class StaticRebornActor : StaticJson<StaticRebornActor>
{
    public List<ModelRebornActor> allList = new List<ModelRebornActor>();
    int lastLevel;
    protected override void ReadData()
    {
        base.ReadData();
        for (int i = 0; i < allID.Length; i++)
        {
            allList.Add(new ModelRebornActor(allID[i]));
        }
        // lastLevel and lastValue come from the last id in allID and its value.
        lastLevel = allID[allID.Length - 1];
        lastValue = allList[allList.Count - 1].Value;
    }


    int lastValue;

    /// <summary>
    /// 计算玩家当前等级的值
    /// </summary>
    /// <param name="level"></param>
    /// <returns></returns>
    public double GetRebornCoin(int level)
    {
        int initValue = 0;
        for (int i = 0; i < allList.Count; i++)
        {
            // Each row whose level is at or below the given level adds its value, so the result is
            // cumulative.
            if (level >= allList[i].level)
            {
                initValue += allList[i].Value;
            }
        }
        int add = level - lastLevel;
        if (add > 99)
        {
            // Integer arithmetic, multiplying before dividing: with lastLevel 200, lastValue 50
            // and level 350, add is 150 and 75 is added; an excess of 99 or less adds nothing.
            initValue += lastValue * add/100;
        }
        return initValue;
    }
}
public class ModelRebornActor : ModelBase<StaticRebornActor>
{
    public int level;
    public ModelRebornActor(int id)
    {
        SetTemplateID(id);
        // A row's id is also its hero level threshold.
        level = id;
    }
    public int Value
    {
        get { return GetInt("value"); }
    }
}
