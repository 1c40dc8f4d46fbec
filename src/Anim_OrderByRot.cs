/*
 * Sets a mesh's sorting order from its first bone's z rotation: strictly between min and max it
 * uses perOrder, otherwise changeOrder. With 180 and 270, a rotation of 200 gives perOrder.
 */
using UnityEngine;
using Anima2D;

/// <summary>
/// 骨骼反向专用
/// 不推荐，撞车。
/// </summary>
[ExecuteInEditMode]
public class Anim_OrderByRot : MonoBehaviour {
    /// <summary>
    /// 可选
    /// </summary>
    [SerializeField]
    Anim_RoleCtrl animCtrl;

    Transform bone;

    [SerializeField]
    SpriteMeshInstance target;

    // 最小角度，当旋转大于此值时换默认层级
    [SerializeField]
    float min = 180;
    // 最大角度，当旋转小于此值时换默认层级
    [SerializeField]
    float max = 270;

    // 默认层级
    [SerializeField]
    int perOrder;
    // 变更层级
    [SerializeField]
    int changeOrder = 5;

    void Start() {
        Init();
        if(animCtrl != null) {
            animCtrl.eventOnPlayAnim += Check;
        }
    }

    /// <summary>
    /// Binds bone to the target's first bone; bone is not serialized, so this must run before Check
    /// can do anything.
    /// </summary>
    [ContextMenu("Init")]
    void Init() {
        if(target && bone != target.bones[0].transform) {
            bone = target.bones[0].transform;
        }
    }

    /// <summary>
    /// With animCtrl set, play mode checks only on its play-animation event; in edit mode, or
    /// without animCtrl, it checks every frame.
    /// </summary>
    void Update() {
        if(animCtrl==null || !Application.isPlaying) {
            Check();
        }
    }

    void Check() {
        if(target && bone) {
            float rot = Mathf.Abs(bone.localEulerAngles.z);
            if(rot > 360) {
                rot %= 360;
            }
            if(min < rot && rot < max) {
                target.sortingOrder = perOrder;
            } else {
                target.sortingOrder = changeOrder;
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
