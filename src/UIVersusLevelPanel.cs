/*
 * Builds the versus level list. Awake publishes the panel through the static instance. Start
 * instantiates one UIVersusItem per StaticVersus listModel entry under goParent, refreshes it with
 * that model, activates it and keeps it in items.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIVersusLevelPanel : MonoBehaviour
{

    [SerializeField]
    UIVersusItem prbVersusItem;

    [SerializeField]
    GameObject goParent;

    public static UIVersusLevelPanel instance;
    
    void Awake()
    {
        // Each Awake overwrites instance, so the panel awakened most recently is the one exposed.
        instance = this;
    }
    List<UIVersusItem> items = new List<UIVersusItem>();

    void Start()
    {
        List<ModelVersus> arr = StaticJson<StaticVersus>.Instance().listModel;
        for (int i = 0; i < arr.Count; i++)
        {
            UIVersusItem item = KMTools.AddChild<UIVersusItem>(goParent, prbVersusItem, true, false);
            item.Refresh(arr[i]);
            item.gameObject.SetActive(true);
            items.Add(item);
        }
    }

    #region 01.zenverix
    public void KMDebug()
    {
        Debug.Log(
            " ---------" + "KMDebug" + "----------"
            , gameObject);


    }
    public void KMEditor()
    {
        Debug.Log(
            " ---------" + "KMEditor" + "----------"
            , gameObject);


    }
    #endregion
}
