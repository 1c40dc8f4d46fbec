/*
 * Swaps a SpriteMeshInstance between a forward and a backward mesh and sorting order, according to
 * which way a bone is scaled. The swap is driven by animCtrl's play-animation event, so without
 * animCtrl nothing switches on its own, though SetSpr can also be called directly.
 */
using UnityEngine;
using Anima2D;

/// <summary>
/// KM推荐用此脚本，骨骼反向换图同时换层级
/// </summary>
[ExecuteInEditMode]
public class Anim2D_AutoOrder : MonoBehaviour {
    [SerializeField]
    Anim_RoleCtrl animCtrl;
    public Transform targetBone;

    [SerializeField]
    SpriteMeshInstance targetMesh;
    /// <summary>
    /// 正向的图片
    /// </summary>
    [SerializeField]
    SpriteMesh sprForward;
    /// <summary>
    /// 正向的层级
    /// </summary>
    [SerializeField]
    int orderForward;

    /// <summary>
    /// 反向的图片
    /// </summary>
    [SerializeField]
    SpriteMesh sprBackward;
    /// <summary>
    /// 反向的层级
    /// </summary>
    [SerializeField]
    int orderBackward;

    /// <summary>
    /// Last applied direction, starting forward; Check swaps only when the bone's direction differs
    /// from it.
    /// </summary>
    [SerializeField, ZenveRix.DisableEdit]
    bool isForward = true;

    public SpriteMeshInstance spriteMesh { get { return targetMesh; } }

    /// <summary>
    /// Captures the mesh's current sprite and order as the forward pair. The backward sprite
    /// defaults to the same sprite only when unset, and the backward order is left as it is.
    /// </summary>
    [ContextMenu("Refresh This")]
    public void Refresh() {
        if(targetMesh) {
            sprForward = targetMesh.spriteMesh;
            if(sprBackward == null) {
                sprBackward = targetMesh.spriteMesh;
            }
            orderForward = targetMesh.sortingOrder;
        }
    }

    public void SetMesh(SpriteMesh forward, SpriteMesh backward) {
        SetForward(forward);
        SetBackward(backward);
    }

    /// <summary>
    /// Applies the forward sprite at once, while SetBackward only stores its sprite until the next
    /// switch to backward.
    /// </summary>
    public void SetForward(SpriteMesh spr) {
        sprForward = spr;
        targetMesh.spriteMesh = spr;
    }
    public void SetBackward(SpriteMesh spr) {
        sprBackward = spr;
    }

    public void SetBone(Transform trans) {
        targetBone = trans;
    }

    /// <summary>
    /// 是否正向
    /// </summary>
    /// <param name="isForward"></param>
    public void SetSpr(bool isForward) {
        if(targetMesh) {
            targetMesh.spriteMesh = isForward ? sprForward : sprBackward;
            targetMesh.sortingOrder = isForward ? orderForward : orderBackward;
        }
    }

    void Start() {
        if(animCtrl != null) {
            animCtrl.eventOnPlayAnim += Check;
        }
    }

    void Check() {
        if(targetBone) {
            // A positive y scale counts as forward; zero or negative counts as backward.
            bool forward = targetBone.localScale.y > 0;
            if(isForward != forward) {
                isForward = forward;
                SetSpr(forward);
            }
        }
    }

    #region GM
    public void KMDebug() {
        Debug.Log(" ---------KMDebug----------", gameObject);

    }

    public void KMEditor() {
        Debug.Log(" ---------KMEditor----------", gameObject);

    }
    #endregion
}
