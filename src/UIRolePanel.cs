/*
 * Switches a panel between two tabs, a role list and a handbook. Each tab is instantiated under
 * goParent on first use and afterwards only shown or hidden, not re-created.
 */
using UnityEngine;

public class UIRolePanel : MonoBehaviour
{
  [SerializeField]
  UIRoleListByBuildCtrl prbRoleList;
  
  [SerializeField]
  UIHandBookPanel prbHandBook;

  [SerializeField]
  GameObject goParent;

  [SerializeField]
  GameObject goRoleSelected;

  [SerializeField]
  GameObject goHandBookSelected;

  UIRoleListByBuildCtrl pnlRoleList;

  UIHandBookPanel pnlHandBook;
  public static UIRolePanel instance;
  void Awake()
  {
    instance = this;
  }

  void Start()
  {
    // Opening on the roles tab creates the role list panel right away; the handbook waits for its
    // first click.
    BtnRoles();
  }

  /// <summary>
  /// Runs on every enable, so the guide tip request and the music fade-in repeat each time the
  /// panel reopens.
  /// </summary>
  void OnEnable()
  {
    UIGuideDialogCtrl.ShowTip(ED_Guide.TipRole);
    //BGM
    BGMCtrl.FadeIn("BGM_Normal");
  }

  void Update()
  {

  }



  //UI事件
  public void BtnRoles()
  {
    if (goRoleSelected)
    {
      goRoleSelected.SetActive(true);
    }

    if (goHandBookSelected)
    {
      goHandBookSelected.SetActive(false);
    }

    // Unity's overloaded == also counts a destroyed panel as null, so it would be instantiated
    // again.
    if (pnlRoleList == null)
    {
      pnlRoleList = goParent.AddChild(prbRoleList);
    }
    pnlRoleList.gameObject.SetActive(true);
    if (pnlHandBook)
      pnlHandBook.gameObject.SetActive(false);
  }

  public void BtnHandBook()
  {
    if (goRoleSelected)
    {
      goRoleSelected.SetActive(false);
    }

    if (goHandBookSelected)
    {
      goHandBookSelected.SetActive(true);
    }

    if (pnlHandBook == null)
    {
      pnlHandBook = goParent.AddChild(prbHandBook, false);
    }
    pnlHandBook.gameObject.SetActive(true);
    if (pnlRoleList)
      pnlRoleList.gameObject.SetActive(false);

  }


  #region 调试
  public void KMDebug()
  {
    Debug.Log(" ---------KMDebug----------", gameObject);
  }

  public void KMEditor()
  {
    Debug.Log(" ---------KMEditor----------", gameObject);
  }
  #endregion 调试
}
