/*
 * Looks up a drop box's name, icon resource and effect resource by template id from this table.
 */
using UnityEngine;
using UnityEngine.UI;
using ZenveRix;

public class StaticDropBox : StaticJson<StaticDropBox>
{
    public string GetName(int id)
    {
        return GetStr(id, "name");
    }

    public string GetResName(int id)
    {
        return GetStr(id, "iconres");
    }

    public string GetFxName(int id)
    {
        return GetStr(id, "fxres");
    }
}
