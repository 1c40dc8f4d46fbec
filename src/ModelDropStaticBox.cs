/*
 * Holds one fixed-reward box: name, art, coin and diamond rewards, and up to three role slots,
 * each with a card count read from its own column. Template ids 150003 to 150006 take their role
 * ids from Init(int, int, int) instead of the table. Init() re-reads the table ids and treats any
 * value from 1 to 3 as a quality group, replacing it with a random role from that group. GetRole
 * resolves a slot's id to a role.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using ZenveRix;

public class ModelDropStaticBox : ModelBase<StaticDropStaticBox>
{
    /// <summary>
    /// Slot role ids, where 0 marks an empty slot.
    /// </summary>
    int roleId1;
    int roleId2;
    int roleId3;
    public ModelDropStaticBox(int id)
    {
        SetTemplateID(id);
        // Ids in the IsQuaId range skip the table here and keep their slots at 0 until Init(int,
        // int, int) is called.
        if (!IsQuaId)
        {
            roleId1 = GetInt("roleid1");
            roleId2 = GetInt("roleid2");
            roleId3 = GetInt("roleid3");
        }

    }
    public string Name
    {
        get
        {
            return GetStr("name");
        }
    }

    public string Res
    {
        get
        {
            return GetStr("res");
        }
    }

    public BasicValue Coin
    {
        get
        {
            // A value of 0 gives zero; any other value multiplies the level coin, so 3 gives three
            // times GetCoinDropByBossLevel5.
            int temp = GetInt("coin");
            if (temp == 0)
            {
                return new BasicValue(0);
            }
            return LocalInt<LevelData, E_LevelData>.instance.GetCoinDropByBossLevel5() * temp;
        }
    }

    public BasicValue diamond
    {
        get
        {
            return new BasicValue(GetInt("diamond"));
        }
    }

    private bool IsQuaId
    {
        get
        {
            // True only for ids 150003 to 150006.
            return templateID > 150002 && templateID < 150007;
        }
    }

    /// <summary>
    /// Indices other than 1 to 3, and empty slots, return null.
    /// </summary>
    public ModelRole GetRole(int index)
    {
        int id = 0;
        if (index == 1)
        {
            id = roleId1;
        }
        else if (index == 2)
        {
            id = roleId2;
        }
        else if (index == 3)
        {
            id = roleId3;
        }
        if (id == 0)
        {
            return null;
        }
        return LocalString<RoleData, ED_Role>.instance.GetRole(id);
    }
    public ModelRole GetDefaultRole()
    {
        return GetRole(1);
    }

    /// <summary>
    /// Reads card1, card2 or card3 for the matching slot.
    /// </summary>
    public int GetCount(int index)
    {
        return GetInt("card" + index);
    }

    /// <summary>
    /// Takes effect only for IsQuaId boxes; omitted slots become 0, meaning empty.
    /// </summary>
    public void Init(int id, int id2 = 0, int id3 = 0)
    {
        if (IsQuaId)
        {
            roleId1 = id;
            roleId2 = id2;
            roleId3 = id3;
        }
    }

    public void Init()
    {
        roleId1 = GetInt("roleid1");
        roleId2 = GetInt("roleid2");
        roleId3 = GetInt("roleid3");
        // Values 1 to 3 are read as a quality rather than a role id and swapped for a random role
        // from that group, and each call re-reads and rolls again.
        if (roleId1 > 0 && roleId1 < 4)
        {
            List<ModelRole> qualityGroup = LocalString<RoleData, ED_Role>.instance.GetRoles(roleId1);
            roleId1 = qualityGroup[UnityEngine.Random.Range(0, qualityGroup.Count)].templateID;
        }
        if (roleId2 > 0 && roleId2 < 4)
        {
            List<ModelRole> qualityGroup = LocalString<RoleData, ED_Role>.instance.GetRoles(roleId2);
            roleId2 = qualityGroup[UnityEngine.Random.Range(0, qualityGroup.Count)].templateID;
        }
        if (roleId3 > 0 && roleId3 < 4)
        {
            List<ModelRole> qualityGroup = LocalString<RoleData, ED_Role>.instance.GetRoles(roleId3);
            roleId3 = qualityGroup[UnityEngine.Random.Range(0, qualityGroup.Count)].templateID;
        }
    }
}
