/*
 * Builds the handbook screen: Start creates one UIHandBookGroup per HandBookManager group, each
 * with its own RenderTexture, then hides the template. A shared detail marker follows the last
 * move button pressed, and BtnDetail opens a window for that move.
 */
using UnityEngine;
using System.Collections.Generic;


public class UIHandBookPanel : MonoBehaviour
{
    [SerializeField]
    UIHandBookGroup prbGroup;
    [SerializeField]
    GameObject goParent;
    [SerializeField]
    RenderTexture[] rts;
    public Anim_RoleCtrl prbAnimRole;

    [SerializeField]
    GameObject goDetail;
    [SerializeField]
    UIRoleActionItem prbRoleActionWin;

    ModelRoleDance modelAction;
    public static UIHandBookPanel instance;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        var lists = Singleton<HandBookManager>.instance.grpHandBook;

        for (int i = 0; i < lists.Count; i++)
        {
            UIHandBookGroup group = KMTools.AddChild<UIHandBookGroup>(goParent, prbGroup, false, false);
            // Group i uses rts[i], so rts needs one texture per handbook group.
            group.Init(lists[i], rts[i]);

            curList.Add(group);
        }


        // The template is deactivated only after every clone is made from it.
        prbGroup.gameObject.SetActive(false);
    }

    List<UIHandBookGroup> curList = new List<UIHandBookGroup>();

    void OnEnable()
    {
        UIGuideDialogCtrl.ShowTip(ED_Guide.TipRoleHandBook);
    }

    public void BtnAllPop()
    {
        // Closes every group's music list and hides the detail marker.
        for (int i = 0; i < curList.Count; i++)
        {
            curList[i].BtnHidePop();
        }

        if (goDetail)
        {
            goDetail.SetActive(false);
        }
    }

    public void BtnDetail()
    {
        var win = UITopInfoCtrl.instance.ShowWindowByPrb<UIRoleActionItem>(prbRoleActionWin);
        win.Refresh(modelAction);
        win.gameObject.SetActive(true);
        win.SetToPZ();
    }

    public void SetDetail(Transform t,ModelRoleDance m)
    {
        // Stores the move for BtnDetail and reparents the marker under the pressed button at its
        // position.
        modelAction = m;

        goDetail.transform.SetParent(t);
        goDetail.transform.position = t.position;
        goDetail.SetActive(true);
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
