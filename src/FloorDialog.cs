/*
 * Floating speech bubble that tracks a world transform every frame and is handed back to
 * FloorViewCtrl for reuse once hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class FloorDialog : MonoBehaviour
{
    [SerializeField]
    RectTransform  trsBox;
    [SerializeField]
    Text txtDialog;

    Transform mFollow;

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
        if(mFollow)
        {
            transform.position = mFollow.position;
        }
    }

    public void ShowDialog(string text, Transform follow, float centerX)
    {
        txtDialog.text = text;
        mFollow = follow;
        // Snapping at once avoids a frame at the old spot before Update runs; follow must not be
        // null here.
        transform.position = mFollow.position;

        // Only the box's world x is replaced by centerX, so the bubble keeps the target's height
        // but can be shifted sideways.
        Vector3 v = trsBox.position;
        v.x = centerX;
        trsBox.position = v;

        gameObject.SetActive(true);
    }

    public void HideDialog()
    {
        mFollow = null;
        gameObject.SetActive(false);
        // mFollow is cleared first so a pooled dialog never tracks its old target.
        FloorViewCtrl.AddDialogToGc(this);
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
