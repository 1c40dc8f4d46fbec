/*
 * Stores one int per game system, where any nonzero value means open. OpenSystem writes 1, and QTE
 * and Role count as open before anything is written.
 */
using ZenveRix;
using UnityEngine;

public class GameSystemData : ZenveRix.LocalInt<GameSystemData, ED_GameSystem>
{

    public bool IsOpen(ED_GameSystem ed)
    {
        return GetData(ed)!=0;
    }

    /// <summary>
    /// Only sets values in memory; the caller has to save, as GuideManager.OpenAllGameSystem does.
    /// </summary>
    public void OpenAll()
    {
        ED_GameSystem[] arrType = EnumTools.EnumConvertArray<ED_GameSystem>();
        foreach (var kInfo in arrType)
        {
            OpenSystem(kInfo);
        }
    }


    public void OpenSystem(ED_GameSystem e)
    {
        SetData(e, 1);
    }

    protected override int GetDefaultValue(ED_GameSystem e)
    {
        if (e == ED_GameSystem.QTE|| e == ED_GameSystem.Role)
        {
            return 1;
        }
        return base.GetDefaultValue(e);
    }
}
