/*
 * Reads a drop row's card counts and values, with values wrapped in BasicValue: the columns ending
 * in 1 back the Normal getters and those ending in 2 back the Boss getters.
 */
using UnityEngine;
using ZenveRix;
public class ModelDrop : ModelBase<StaticDrop>
{
    public int GetDropCountNormal()
    {
        return GetInt("dropCount1");
    }

    public BasicValue GetDropValueNormal()
    {
        return new BasicValue(GetStr("dropValue1"));
    }

    public int GetDropCountBoss()
    {
        return GetInt("dropCount2");
    }

    public BasicValue GetDropValueBoss()
    {
        return new BasicValue(GetStr("dropValue2"));
    }
}
