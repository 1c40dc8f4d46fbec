/*
 * Builds the handbook at start-up and tracks which dance achievements are still unmet. Init groups
 * all achievements by dtype and open roles by interest, makes a HandBookGroup for each achievement
 * type that has roles, and keeps the unmet achievements in lockModels. It then listens for role
 * unlocks and upgrades; each time, CheckUnlcok re-tests the locked achievements of that role's
 * interest and raises eventOnUnlock for each one newly met.
 */
using UnityEngine;
using System.Collections.Generic;


public class HandBookManager : Singleton<HandBookManager>
{
    public List<HandBookGroup> grpHandBook = new List<HandBookGroup>();

    public delegate void DelModel(ModelRole m);
    /// <summary>
    /// Raised once per achievement that becomes met, passing the role whose unlock or upgrade
    /// triggered the check.
    /// </summary>
    public static DelModel eventOnUnlock;

    Dictionary<int, List<ModelRole>> dictRole = new Dictionary<int, List<ModelRole>>();
    List<ModelAchievementDance> lockModels = new List<ModelAchievementDance>();

    protected override void Init()
    {
        base.Init();

        List<ModelAchievementDance> all = StaticAchievementDance.Instance().achs;
        var dictAch = new Dictionary<int, List<ModelAchievementDance>>();

        for (int i = 0; i < all.Count; i++)
        {
            int tp = all[i].dtype;

            if (dictAch.ContainsKey(tp))
            {
                dictAch[tp].Add(all[i]);
            }
            else
            {
                dictAch.Add(tp, new List<ModelAchievementDance> { all[i] });
            }
        }


        List<ModelRole> roles = ZenveRix.LocalString<RoleData, ED_Role>.instance.openRoles;
        for (int i = 0; i < roles.Count; i++)
        {
            int tp = roles[i].interest;

            // Roles with interest 6 are left out of dictRole, so no group or unlock check uses
            // them.
            if (tp == 6) continue;

            if (dictRole.ContainsKey(tp))
            {
                dictRole[tp].Add(roles[i]);
            }
            else
            {
                dictRole.Add(tp, new List<ModelRole> { roles[i] });
            }
        }

        foreach (var item in dictAch)
        {
            HandBookGroup hb = new HandBookGroup();

            int tp = item.Key;

            // An achievement type with no matching roles only logs an error and gets no group.
            if (!dictRole.ContainsKey(tp))
            {
                Debug.LogError("the roles is null " + tp);
                continue;
            }
            hb.Init(tp, dictAch[tp], dictRole[tp]);
            grpHandBook.Add(hb);
        }

        for (int i = 0; i < all.Count; i++)
        {
            ModelAchievementDance am = all[i];
            // Achievements already met at start never enter lockModels, so they never raise
            // eventOnUnlock.
            if (am.CheckUnlock(dictRole[am.dtype])) { continue; }

            lockModels.Add(am);
        }

        RoleData.eventUnlockRole += CheckUnlcok;
        ModelRole.eventOnUpgrade += CheckUnlcok;
    }

    void OnDestroy()
    {
        RoleData.eventUnlockRole -= CheckUnlcok;
        ModelRole.eventOnUpgrade -= CheckUnlcok;
    }

    void CheckUnlcok(ModelRole m)
    {
        int i = 0;
        // The index advances only when nothing was removed, because RemoveAt shifts the later
        // items down into slot i.
        while (i < lockModels.Count)
        {
            if (lockModels[i].dtype == m.interest && lockModels[i].CheckUnlock(dictRole[m.interest]))
            {
                lockModels.RemoveAt(i);
                if (eventOnUnlock != null)
                {
                    eventOnUnlock(m);
                }
            }
            else
            {
                i++;
            }
        }
    }

    void Start()
    {

    }

    #region ZenveRix

    public void KMDebug()
    {
        Debug.Log(" ---------KMDebug----------", gameObject);
    }

    public void KMEditor()
    {
        Debug.Log(" ---------KMEditor----------", gameObject);
    }
    #endregion
}
