/*
 * Builds one UIRebornItem per RebornData shop item, in list order, using the list position as the
 * slot index. It refreshes all of them whenever it is enabled again.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIRebornItemList : MonoBehaviour
{
    #region
    [SerializeField]UIRebornItem prbItem;
    [SerializeField]GameObject goParent;
    List<UIRebornItem> items = new List<UIRebornItem>();
    #endregion
    // Use this for initialization
    void Start()
    {
        List<ModelVersusSkill> l = ZenveRix.LocalInt<RebornData, ED_RebornData>.instance.shopItems;
        for( int i = 0; i < l.Count; i++ )
        {
            var tmp = KMTools.AddChild<UIRebornItem>( goParent, prbItem, true, false );
            tmp.Init( i );            
            tmp.Refresh( l[i] );
            items.Add( tmp );
        }
    }
    private void OnEnable()
    {
        // On the first enable this runs before Start, while items is still empty, so the first
        // display comes from Start's own Refresh calls.
        RefreshAll();
    }
    public void RefreshAll()
    {
        for( int i = 0; i < items.Count; i++ )
        {
            items[i].Refresh();
        }
    }
    #region
    public void KMDebug()
    {
        Debug.Log( " ---------KMDebug----------", this.gameObject );
    }
    public void KMEditor()
    {
        Debug.Log( " ---------KMEditor----------", this.gameObject );
    }
    #endregion
}
