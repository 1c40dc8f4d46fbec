/*
 * One PVP team position that shows a role card, an empty "add" view or a lock view by switching
 * three child objects. The role card is created from UIPvpPanel.instance.prbSampleRole the first
 * time a non-null role is shown, and then reused. The buttons pass the slot's index and role to
 * UIPvpPanel, which handles selection and replacement.
 */
using UnityEngine;
using ZenveRix;

public class UIPvpRoleSlot : MonoBehaviour
{
    UIRoleItem uiRole;
    [SerializeField]
    GameObject goRole;
    [SerializeField]
    GameObject goNoRole;
    [SerializeField]
    GameObject goLock;

    [SerializeField, DisableEdit]
    ModelRole curRole;
    [SerializeField, DisableEdit]
    int curIndex;

    Animator mAnim;
    /// <summary>
    /// The Animator is cached only once the role card exists and is active; before that it is null,
    /// and PlayRoleCardAnim does nothing.
    /// </summary>
    Animator animRoleCard
    {
        get
        {
            if (mAnim == null && uiRole && uiRole.gameObject.activeSelf)
            {
                mAnim = uiRole.GetComponent<Animator>();
            }
            return mAnim;
        }
    }

    void Start()
    {
    }

    public void Init(int index)
    {
        curIndex = index;
    }

    public void Refresh()
    {
        Refresh(curRole);
    }
    /// <summary>
    /// A null model shows the empty "add" view; every call clears the lock view.
    /// </summary>
    public void Refresh(ModelRole model)
    {
        curRole = model;
        bool isNull = model == null;
        if (goRole)
        {
            goRole.SetActive(!isNull);
        }
        if (goNoRole)
        {
            goNoRole.SetActive(isNull);
        }
        if (goLock)
        {
            goLock.SetActive(false);
        }

        if (!isNull)
        {
            if (uiRole == null)
            {
                uiRole = KMTools.AddChild(goRole, UIPvpPanel.instance.prbSampleRole, true);
            }
            uiRole.Show(model);
        }
    }

    public void SetLock(string text = "")
    {
        if (goRole)
        {
            goRole.SetActive(false);
        }
        if (goNoRole)
        {
            goNoRole.SetActive(false);
        }
        if (goLock)
        {
            goLock.SetActive(true);
        }
    }

    int lockIndex;
    /// <summary>
    /// Stores the index that EventOnUnlock checks; Awake sets it only for slots that start locked.
    /// </summary>
    public void SetModelNotRefresh(int index)
    {
        this.lockIndex = index;
    }

    /// <summary>
    /// Decides by lockIndex, not highIndex. Once the slot is unlocked it unsubscribes, shows the
    /// empty view, sets the unlock red point to 1 and saves it; UIPvpPanel sets the point back to 0
    /// when it is enabled or disabled.
    /// </summary>
    public void EventOnUnlock(int highIndex)
    {
        if (ZenveRix.LocalString<PVPData, ED_PvpData>.instance.IsUnlockRoleSlot(lockIndex))
        {
            FloorData.eventOnHighFloorCount -= EventOnUnlock;

            Refresh(null);

            ZenveRix.LocalInt<RedPointData, ED_RedPoint>.instance.SetData(ED_RedPoint.PvpUnlockPos, 1);
            ZenveRix.LocalInt<RedPointData, ED_RedPoint>.instance.SaveData();
        }
    }

    /// <summary>
    /// 添加角色到pvp界面  有角色时首角色变成添加
    /// </summary>
    public void BtnAdd()
    {
        // A null model with this slot's index makes the panel open the picker to fill this
        // position.
        UIPvpPanel.instance.isActionCard = false;
        UIPvpPanel.instance.SetCurrent(null, curIndex);
        UIPvpPanel.instance.BtnReplaceDance();
    }

    /// <summary>
    /// 打开舞者详情 buttons
    /// </summary>
    public void BtnRole()
    {
        UIPvpPanel.instance.isActionCard = false;
        UIPvpPanel.instance.BtnDance(goRole.transform, curRole, curIndex);
        BtnSound.PlayBtnClick();
    }

    //第一个slot播放相关
    public void PlayRoleCardAnim()
    {
        if (animRoleCard)
        {
            // Restarts the clip from normalized time 0 on the default layer.
            animRoleCard.Play("RoleCard@PvP", -1, 0);
        }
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
