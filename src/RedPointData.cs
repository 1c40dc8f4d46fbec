/*
 * Stores one integer flag per ED_RedPoint key through its base class, where a nonzero value means
 * a red point should show. Role flags are looked up by converting "Role_" plus the role's template
 * id into a key.
 */
using UnityEngine;

public class RedPointData : ZenveRix.LocalInt<RedPointData, ED_RedPoint> {

    public bool HasRolePoint(ModelRole m) {
        string key = "Role_" + m.templateID;
        ED_RedPoint e = KMTools.StringToEnum<ED_RedPoint>(key);
        return GetData(e) != 0;
    }

    public void SetRolePoint(ModelRole m, int hasPoint) {
        string key = "Role_" + m.templateID;
        ED_RedPoint e = KMTools.StringToEnum<ED_RedPoint>(key);
        SetData(e, hasPoint);
    }

    /// <summary>
    /// MissionBoxHas and ShopNewFreeBox default to 1, so they show before any value is saved.
    /// </summary>
    protected override int GetDefaultValue(ED_RedPoint e) {
        if (e == ED_RedPoint.MissionBoxHas || e == ED_RedPoint.ShopNewFreeBox)
            return 1;
        return base.GetDefaultValue(e);
    }
}
