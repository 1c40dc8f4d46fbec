/*
 * Fills one label with a ModelRoleJoin's Info text. UIRoleItem calls Refresh with the role's join
 * data during its own refresh.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIRoleJoinItem : MonoBehaviour {
    #region 提取赋值
    [SerializeField]
    private Text txtDesc;
    #endregion

    // Use this for initialization
    void Start() {

    }

    public void Refresh(ModelRoleJoin m) {
        KMUITools.SetText(txtDesc, m.Info);
    }

    public void KMDebug() {
        Debug.Log(" ---------KMDebug----------", gameObject);
    }

    public void KMEditor() {
        Debug.Log(" ---------KMEditor----------", gameObject);
    }
}
