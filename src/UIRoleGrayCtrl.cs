/*
 * Grays a set of UI images by giving them a shared gray material, and restores them by clearing
 * it.
 */
using UnityEngine;
using UnityEngine.UI;
using ZenveRix;

public class UIRoleGrayCtrl : MonoBehaviour
{
    Material grayMat
    {
        get
        {
            return ZenveRix.ResourcesInstance<ResManager>.instance.uiGrayMat;
        }
    }
    [SerializeField]
    Image[] imgs;

    void Start()
    {

    }

    [ContextMenu("设置成灰色")]
    public void SetToGray()
    {
        for(int i = 0;i < imgs.Length;i++)
        {
            imgs[i].material = grayMat;
        }
    }

    [ContextMenu("设置复原")]
    public void SetToPre()
    {
        for(int i = 0;i < imgs.Length;i++)
        {
            // Null makes each Image fall back to its default material; any custom material set
            // before graying is not kept.
            imgs[i].material = null;
        }
    }

    void Update()
    {

    }

}
