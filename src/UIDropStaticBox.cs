/*
 * Shows a fixed drop box's count and default role, and opens the role window for that role on
 * request. Refresh keeps the model so OpenRole can use it later; until a non-null Refresh,
 * OpenRole does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIDropStaticBox : MonoBehaviour
{
    [SerializeField] Image imgIcon;
    [SerializeField] Text txtCount;
    [SerializeField] UIRoleItem roleItem;

    ModelDropStaticBox model;

    public void Refresh(ModelDropStaticBox m)
    {
        // A null model leaves the previous model and display unchanged.
        if (m == null)
        {
            return;
        }

        model = m;
        KMUITools.SetText(txtCount , m.GetCount(1)   .ToString());
        // The role preview is skipped when no roleItem is assigned or the box has no default role.
        if (roleItem                                )
        {
            var r                                       = m.GetDefaultRole();
            if (r != null)
            {
                roleItem.ForceShow(r);
            }
        }
    }

    public void OpenRole()
    {
        if (model != null)
        {
            var r                                       = model.GetDefaultRole();
            if (r != null)
            {
                // The role window is shown for viewing only, with its work and upgrade buttons
                // hidden.
                var tr                                      = UITopInfoCtrl  .instance
                                                                             .ShowRoleWindow();
                tr.ForceShow(r);
                tr.HideWorkNUpgradeButton();
            }
        }
    }

	#region KMFUNC

    public void KMDebug()
    {
        Debug.Log(" ---------KMDebug----------" , gameObject);	 	 
    }

    public void KMEditor()
    {
		Debug.Log(" ---------KMEditor----------" , gameObject);	 	 
    }
	#endregion
}
