using UnityEngine;

public class UIPvpFaildByOffline : MonoBehaviour
{
    [SerializeField]
    private GameObject parent;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (PVPOfflineFaildManager.needShowTip)
        {
            // The flag is cleared before showing so the popup opens once per offline loss even
            // though Update polls every frame.
            PVPOfflineFaildManager.needShowTip = false;
            UIPopWindow.Show(parent);
            UIPopupCtrl.instance.ShowPvpPanel();//面板显示时，确保此窗口不被遮盖
        }
    }

    #region 常用函数
    /// <summary>
    /// 调试 
    /// </summary>
    public void KMDebug()
    {
        Debug.Log(" ---------KMDebug----------", this.gameObject);
    }
    /// <summary>
    /// 编译器测试工具
    /// </summary>
    public void KMEditor()
    {
        Debug.Log(" ---------KMEditor----------", this.gameObject);
    }
    #endregion
}
