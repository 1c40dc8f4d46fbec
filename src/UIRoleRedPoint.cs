/*
 * Drives two role-menu indicators: a new-role image tied to the RoleNew flag, and an upgrade badge
 * showing how many owned roles can be upgraded. The badge count is recomputed whenever a role is
 * added, a role is upgraded or reborn coin is gained, and once at Start through OnAddRole(0).
 * Unlocking a role sets both the shared RoleNew flag and that role's own flag in RedPointData.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIRoleRedPoint: MonoBehaviour
{
    [SerializeField]
    private Image imgNewRole;

    [SerializeField]
    private GameObject goUpgrade;

    [SerializeField]
    private Text txtUgradedCount;

    // Use this for initialization
    void Start()
    {
        RoleData.eventOnAddRole += OnAddRole;
        RoleManager.eventOnUpgrade += OnRefreshRoleUpgrade;
        HeroData.eventOnAddRebornCoin += OnAddUpgradeCoin;

        RoleData.eventUnlockRole += OnNewRole;

        RedPointData.eventOnValue += OnNewNotify;

        OnNewNotify(ED_RedPoint.RoleNew, RedPointData.instance.GetData(ED_RedPoint.RoleNew));

        OnAddRole(0);
    }



    void OnDestroy()
    {
        RoleData.eventOnAddRole -= OnAddRole;
        RoleManager.eventOnUpgrade -= OnRefreshRoleUpgrade;
        HeroData.eventOnAddRebornCoin -= OnAddUpgradeCoin;
        RoleData.eventUnlockRole -= OnNewRole;

        RedPointData.eventOnValue -= OnNewNotify;
    }

    /// <summary>
    /// The added count is not used; the badge is recounted from scratch.
    /// </summary>
    void OnAddRole(int count)
    {
        OnRefreshRoleUpgrade();
    }

    void OnAddUpgradeCoin(BasicValue va)
    {
        OnRefreshRoleUpgrade();
    }

    void OnRefreshRoleUpgrade()
    {
        // Counts the roles in RoleData.hasRoles for which RoleManager.CanUpgradeRole is true. The
        // badge object is hidden when the count is 0, but the text is still set to the number.
        int count = 0;

        var list = RoleData.instance.hasRoles;
        for (int i = 0; i < list.Count; i++) {
            if (Singleton<RoleManager>.instance.CanUpgradeRole(list[i])) {
                count++;
            }
        }

        if (txtUgradedCount)
            txtUgradedCount.text = count + string.Empty;
        if (goUpgrade)
            goUpgrade.SetActive(count != 0);
    }



    void OnNewRole(ModelRole m) {
        // RoleNew is saved at once. The per-role flag is then set through SetRolePoint, with no
        // save call here.
        RedPointData.instance.SetData(ED_RedPoint.RoleNew, 1);
        RedPointData.instance.SaveData();

        RedPointData.instance.SetRolePoint(m, 1);
    }

    void OnNewNotify(ED_RedPoint e, int v) {
        if (e == ED_RedPoint.RoleNew) {
            if (imgNewRole)
                imgNewRole.enabled = v != 0;
        }
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void KMDebug()
    {
        Debug.Log(" ---------KMDebug----------", gameObject);
    }

    public void KMEditor()
    {
        Debug.Log(" ---------KMEditor----------", gameObject);
    }
}
