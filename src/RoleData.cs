/*
 * Keeps every character model and the views derived from it. These are allRoles, openRoles
 * (isOpen), hasRoles (HasRole()), and dictBuildToModelRole, which maps each building to its open
 * roles. All roles are saved as one string of ToSaveStr entries joined by '@' under ED_Role.Roles.
 * LoadData parses that string when a save exists, sorts the lists, builds openRoles and calls
 * FloorData.SetRoles. ExternalLoad rebuilds every view but reuses existing model objects. Floor
 * placement goes through SetRoleToFloor, which raises eventOnRolePos.
 */
using UnityEngine;
using System.Collections.Generic;
using ZenveRix;

public class RoleData : LocalString<RoleData, ED_Role>
{
    public static DelOnRoleState eventOnRolePos;
    public static DelOnAddRole eventOnAddRole;

    public static  DelUnlockRole eventUnlockRole;
    public bool HasRole { get; private set; }

    /// <summary>
    /// Evicts the current occupant first, then moves the model. Example: a model on floor 2 moved
    /// onto floor 5, which holds X, raises (5, -1, X) and then (2, 5, model). Only open roles are
    /// found as occupants.
    /// </summary>
    public void SetRoleToFloor(ModelRole model, int floorIndex)
    {
        ModelRole preModel = GetModelRole(floorIndex);
        if (preModel != null)
        {
            preModel.SetPos(-1);
            if (eventOnRolePos != null)
                eventOnRolePos(floorIndex, -1, preModel);
        }
        int pre = model.attribution;
        model.SetPos(floorIndex);
        if (eventOnRolePos != null)
            eventOnRolePos(pre, floorIndex, model);
    }

    /// <summary>
    /// -1 means not placed and always returns null. Otherwise the first open role whose attribution
    /// equals floorIndex is returned.
    /// </summary>
    public ModelRole GetModelRole(int floorIndex)
    {
        if (floorIndex == -1)
        {
            return null;
        }
        List<ModelRole> roles = openRoles;
        for (int i = 0; i < roles.Count; i++)
        {
            if (roles[i].attribution == floorIndex)
            {
                return roles[i];
            }
        }
        return null;
    }
    public List<ModelRole> allRoles = new List<ModelRole>();

    public List<ModelRole> openRoles = new List<ModelRole>();

    public List<ModelRole> hasRoles = new List<ModelRole>();

    /// <summary>
    /// Three roles produce "a@b@c" with no trailing '@'. The string is stored under ED_Role.Roles
    /// before the base save runs.
    /// </summary>
    public override string SaveData()
    {
        string saveContent = string.Empty;
        List<ModelRole> roles = allRoles;
        for (int i = 0; i < roles.Count; i++)
        {
            saveContent += roles[i].ToSaveStr();
            if (i != roles.Count - 1)
                saveContent += "@";
        }
        SetData(ED_Role.Roles, saveContent);
        return base.SaveData();
    }

    public override void LoadData()
    {
		// Checked before the base load, so InitData parses roles only when a save already existed.
		bool isSaveData = LocalTools.HasKey(key);
        base.LoadData();
        if (isSaveData)
        {
            InitData();
        }
        SortList();

        // Derived from hasRoles after parsing, and false when no role HasRole().
        HasRole = hasRoles.Count > 0;
        if (HasRole)
            hasRoles.Sort(Sort);
		List<ModelRole> roles = allRoles;
		// Open roles are appended to the current contents of openRoles and then sorted.
		for (int i = 0; i < roles.Count; i++) {
			ModelRole mr = roles [i];
			if (mr.isOpen) {
				openRoles.Add (mr);
			}
		}
		openRoles.Sort (Sort);
		FloorData.instance.SetRoles ();

    }

    /// <summary>
    /// Each '@' segment becomes a new model. An empty or missing string adds none.
    /// </summary>
    void InitData()
    {
        string allRoleStr = GetData(ED_Role.Roles);
        if (!string.IsNullOrEmpty(allRoleStr))
        {            
            string[] roles = allRoleStr.Split('@');
            for (int i = 0; i < roles.Length; i++)
            {
                ModelRole mr = new ModelRole(roles[i]);
                AddRole(mr);
            }
        }
    }

    public override void ExternalLoad(string jsonText)
    {
        base.ExternalLoad(jsonText);

        string allRoleStr = GetData(ED_Role.Roles);
        if (!string.IsNullOrEmpty(allRoleStr))
        {            
            string[] roles = allRoleStr.Split('@');
            string one;
            // A snapshot of the old models. Each match is removed from it, so the entries left at
            // the end are the characters the loaded text lacks.
            List<ModelRole> prevModels = new List<ModelRole>();
            KMTools.AddRange<ModelRole>(prevModels, allRoles);
            allRoles.Clear();
            hasRoles.Clear();
            // The dictionary and openRoles are cleared and rebuilt below.
            openRoles.Clear();
            dictBuildToModelRole.Clear();
            for (int i = 0; i < roles.Length; i++)
            {
                one = roles[i];
                // Existing models are matched by character id and reloaded in place; a saved
                // character with no model gets a new one.
                int id = int.Parse(one.Split('|')[1]);
                ModelRole mr = prevModels.Find(m => m.templateID == id);
                if (mr != null)
                {
                    prevModels.Remove(mr);
                    mr.Reload(one);
                }
                else
                {
                    mr = new ModelRole(one);
                }
                AddRole(mr);
                if (mr.isOpen)
                    openRoles.Add(mr);
            }
            // Characters the loaded data does not hold keep their current models.
            for (int i = 0; i < prevModels.Count; i++)
            {
                AddRole(prevModels[i]);
                if (prevModels[i].isOpen)
                    openRoles.Add(prevModels[i]);
            }
            SortList();
            openRoles.Sort(Sort);

            HasRole = hasRoles.Count > 0;
            if (HasRole)
                hasRoles.Sort(Sort);

        }


    }
    /// <summary>
    /// Adds one model per StaticRole id, built with the arguments 0 and false, before returning the
    /// base default.
    /// </summary>
    protected override string GetDefaultValue(ED_Role e)
    {
        int[] roleIds = StaticJson<StaticRole>.Instance().allID;
        for (int i = 0; i < roleIds.Length; i++)
        {
            ModelRole mr = new ModelRole(roleIds[i], 0, false);
            AddRole(mr);
        }		
        return base.GetDefaultValue(e);
    }

    /// <summary>
    /// Puts only open roles into the building dictionary. HasRole is set to true once any model
    /// with HasRole() is added, and this method never sets it back to false.
    /// </summary>
    void AddRole(ModelRole m)
    {
        allRoles.Add(m);
		if (m.isOpen) {
			AddIdToDict (m.building, m);
		}
        if (m.HasRole())
        {
            HasRole = true;
            hasRoles.Add(m);
        }
    }

    void SortList()
    {
        allRoles.Sort(Sort);
    }
		/// <summary>
		/// Orders by quality ascending, then by templateID descending within equal quality. For
		/// example, two quality-2 roles with ids 7 and 9 sort 9 before 7. The result is 0 only for
		/// the same object.
		/// </summary>
		static int Sort(ModelRole m1, ModelRole m2)
	{
		if (m1 == m2) {
			return 0;
		}
		if (m1.quality > m2.quality) {
			return 1;
		} else if (m1.quality < m2.quality) {
			return -1;
		}else{
			if(m1.templateID<m2.templateID)
			{
				return 1;
			}
			else{
				return -1;
			}
		}	
	}

    /// <summary>
    /// On a model's first entry into hasRoles, the CollectRoleCount statistic is raised only if the
    /// list size now exceeds it. For example, a stored 5 stays when the list grows from 4 to 5, and
    /// becomes "6" at 6. The list is then re-sorted and eventUnlockRole raised. eventOnAddRole
    /// fires only for positive counts.
    /// </summary>
    public void AddRoleCount(ModelRole m,int count)
    {
        m.AddCount(count);
        HasRole = true;
        if (!hasRoles.Contains(m))
        {
            hasRoles.Add(m);
            int prt = StatisticsData.instance.GetInt(E_Statistic.CollectRoleCount);
            if (prt < hasRoles.Count)
            {
                StatisticsData.instance.SetData(E_Statistic.CollectRoleCount, hasRoles.Count.ToString());
            }
            hasRoles.Sort(Sort);
            if (eventUnlockRole != null)
                eventUnlockRole(m);
        }
        if (count > 0)
            OnRoleAddCount(count);
    }

    public delegate void DelOnAddRole(int count);

    public Dictionary<int, List<ModelRole>> dictBuildToModelRole = new Dictionary<int, List<ModelRole>>();

	/// <summary>
	/// Keeps each building's list free of duplicate models. The first model for a building creates
	/// that building's list.
	/// </summary>
	void AddIdToDict(int buildIndex,ModelRole m)
    {
        if (dictBuildToModelRole.ContainsKey(buildIndex))
        {
            if (!dictBuildToModelRole[buildIndex].Contains(m))
            {                
            dictBuildToModelRole[buildIndex].Add(m);
            }
        }
        else
        {
            List<ModelRole> ids = new List<ModelRole>();
            ids.Add(m);
            dictBuildToModelRole.Add(buildIndex, ids);
        }
    }

    public ModelRole GetRole(int id)
    {
        List<ModelRole> roles = allRoles;
        for (int i = 0; i < roles.Count; i++)
        {
            if (roles[i].templateID == id)
            {
                return roles[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Returns a new list of open, unlocked roles of exactly that quality, in openRoles' sorted
    /// order.
    /// </summary>
    public List<ModelRole> GetRoles(int qua)
    {
        List<ModelRole> result = new List<ModelRole>();
        List<ModelRole> roles = openRoles;
        for (int i = 0; i < roles.Count; i++)
        {
            if (roles[i].IsUnlock() && roles[i].quality == qua)
                result.Add(roles[i]);
        }
        return result;
    }

    public static void OnRoleAddCount(int count)
    {
        if(eventOnAddRole!=null)
            eventOnAddRole(count);
    }

    public delegate void DelOnRoleState(int preIndex, int curIndex, ModelRole model);

    public delegate void DelUnlockRole(ModelRole m);

    /// <summary>
    /// Resets each model and empties hasRoles. allRoles, openRoles and the building dictionary keep
    /// their entries.
    /// </summary>
    public override void ClearData()
    {
        for(int i=0;i<allRoles.Count;i++)
        {
            allRoles[i].ClearData();
        }
        hasRoles.Clear();
        HasRole = false;
    }


}
