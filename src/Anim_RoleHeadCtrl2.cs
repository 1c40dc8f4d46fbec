/*
 * Holds the head's forward and backward meshes and the face mesh: Init fills them from a body
 * resource, and SetSprEnable hides or shows head and face together.
 */
using ZenveRix;
using UnityEngine;
using Anima2D;

/// <summary>
/// 控制头部资源
/// </summary>
public class Anim_RoleHeadCtrl2 : MonoBehaviour
{
    [SerializeField]
    private Anim2D_AutoOrder aniHead;
    [SerializeField]
    private SpriteMeshInstance sprFace;

    void Start()
    {
    }

    public void Init(SpriteMesh headF,SpriteMesh headB,SpriteMesh face)
    {
        aniHead.SetForward(headF);
        aniHead.SetBackward(headB);
        sprFace.spriteMesh = face;
    }

    public void SetSprEnable(bool isEnable)
    {
        // Head and face renderers are switched together, so the face never shows without the head.
        aniHead.spriteMesh.cachedRenderer.enabled = isEnable;
        sprFace.cachedRenderer.enabled = isEnable;
    }

    public void KMDebug()
    {
        Debug.Log(" ---------KMDebug----------",gameObject);
    }
    public void KMEditor()
    {
        Debug.Log(" ---------KMEditor----------",gameObject);
    }
}
