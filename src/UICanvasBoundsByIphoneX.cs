/*
 * Editor helper whose context-menu command copies top into each panel's offsetMax and buttom into
 * its offsetMin, setting the panel edges relative to their anchors.
 */
using UnityEngine;

public class UICanvasBoundsByIphoneX : MonoBehaviour
{
    public RectTransform[] panels;

    public Vector2 top;
    public Vector2 buttom;

    void Awake()
    {
    }

	void Start ()
    {
    }

    [ContextMenu("设置为IphoneX的高度")]
    void ApplySafeArea()
    {
        foreach (RectTransform trans in panels)
        {
            trans.offsetMax = top;
            trans.offsetMin = buttom;
        }
    }

    void Update ()
    {
        
    }
}
