/*
 * Sets this object's SortingGroup order from its local height, so objects placed higher draw
 * beneath lower ones, in edit mode as well as play mode. Refresh maps the clamped local y to an
 * order counting down from 29 and writes it only when the value changes.
 */
using UnityEngine.Rendering;
using ZenveRix;
using UnityEngine;

[RequireComponent(typeof(SortingGroup))]
[ExecuteInEditMode]
public class FloorSort : MonoBehaviour
{
    const int MinSort = 1;
    const int MaxSort = 29;
    const float MinY = 0;
    const float MaxY = 2.8f;

    [SerializeField]
    private SortingGroup comSort;
    [SerializeField]
    private bool isUpdateByEditor;

    [SerializeField]
    [DisableEdit]
    private int curSort;

    static float mUnitPosY = 0;
    static bool isCalced = false;
    /// <summary>
    /// Height covered by one sorting step: MaxY / (MaxSort - 1) = 2.8 / 28 = 0.1 units.
    /// </summary>
    static float unitPosY
    {
        get
        {
            if (!isCalced)
            {
                int sum = MaxSort - 1;
                float s = MaxY;
                mUnitPosY = s / sum;
            }
            return mUnitPosY;
        }
    }
    void Start()
    {
        if(comSort == null)
        {
            comSort = GetComponent<SortingGroup>();
        }
    }

    /// <summary>
    /// OnEnable runs before Start, so Refresh fetches the SortingGroup itself rather than relying
    /// on Start.
    /// </summary>
    private void OnEnable()
    {
        Refresh();
    }
    public void Refresh()
    {
        float py = transform.localPosition.y;
        py = Mathf.Clamp(py, MinY, MaxY);
        // Example: y = 0.55 gives 0.55 / 0.1 = 5.5, truncated to 5, so order 24; y at or below 0
        // gives 29.
        int sort = MaxSort - (int)(py / unitPosY);
        if (sort != curSort)
        {
            curSort = sort;
            if (comSort == null)
            {
                comSort = GetComponent<SortingGroup>();
            }
            if (comSort)
            {
                comSort.sortingOrder = sort;
            }
        }
    }

    void Update()
    {
    }


    #region for editor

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
