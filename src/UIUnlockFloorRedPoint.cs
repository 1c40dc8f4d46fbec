/*
 * Shows a red point while the CanUnlockFloorOrBuild flag is nonzero, but keeps it hidden once
 * FloorData reports that every floor is unlocked.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIUnlockFloorRedPoint : MonoBehaviour
{

    [SerializeField]
    private Image imgRedPoint;

    bool canUnlock;

    // Use this for initialization
    void Start()
    {
        RedPointData.eventOnValue += OnRedPointData;
    }

    void OnDestroy() {
        RedPointData.eventOnValue -= OnRedPointData;
    }

    /// <summary>
    /// Reads the stored flag again every time the object becomes enabled. Live changes arrive
    /// through the handler that Start subscribes once.
    /// </summary>
    void OnEnable()
    {
        OnRedPointData(ED_RedPoint.CanUnlockFloorOrBuild, RedPointData.instance.GetData(ED_RedPoint.CanUnlockFloorOrBuild));
    }

    void OnRedPointData(ED_RedPoint e, int v)
    {
        if (e == ED_RedPoint.CanUnlockFloorOrBuild) {
            if (FloorData.instance.IsUnlockAll) {
                imgRedPoint.enabled = false;
            } else {
                canUnlock = v != 0;
                imgRedPoint.enabled = canUnlock;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {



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
