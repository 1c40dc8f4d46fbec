/*
 * Lays out the direct children in a row or column at fixed spacing, in edit mode as in play mode,
 * whenever the isUpdate flag is ticked.
 */
using UnityEngine;

[ExecuteInEditMode]
public class HorSortPos : MonoBehaviour
{
    [SerializeField]
    private bool isHor;
    [SerializeField]
    private float spacing;
    [SerializeField]
    private bool isUpdate;

	// Use this for initialization
	void Start ()
    {
	
	}

    void Update()
    {
        if (isUpdate) {
            // Cleared first, so the layout runs once per tick of the flag rather than every frame.
            isUpdate = false;
            Refresh();
        }
    }

    void Refresh() {
         // World positions: the first child lands on this object and child i is offset by i times
         // spacing, e.g. spacing 2 puts the third child 4 units along.
         Vector3 pos = transform.position;
        for (int i = 0; i < transform.childCount; i++)
        {
            if (i != 0) {
                if (isHor) {
                    pos.x += spacing;
                }
                else {
                    pos.y += spacing;
                }
            }
            transform.GetChild(i).position = pos;
        }
    }

    /**************/
    // 标准菜单 //
    /********/
    #region KMDebug
    public void KMDebug()
    {
        Debug.Log(" ---------KMDebug----------", gameObject);
    }
    #endregion

    #region KMEditor
    public void KMEditor()
    {
        Debug.Log(" ---------KMEditor----------", gameObject);
    }
    #endregion
}
