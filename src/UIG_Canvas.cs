/*
 * Keeps the guide canvas as a static instance and sets its sort order, keeping the guide dialog
 * one order above it.
 */
using UnityEngine;

public class UIG_Canvas : MonoBehaviour
{
    public static UIG_Canvas instance;

    [SerializeField]
    Canvas canvas;

    void Awake()
    {
        instance = this;
    }


    // Use this for initialization
    void Start()
    {

    }

    public void SetSort(int layer)
    {
        // Example: SetSort(5) puts this canvas at 5 and the dialog's sorting group at 6, so
        // UIGuideDialogCtrl.instance must already be assigned.
        canvas.sortingOrder = layer;
        UIGuideDialogCtrl.instance.SetSort(layer + 1);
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
