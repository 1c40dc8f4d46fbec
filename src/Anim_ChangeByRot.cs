/*
 * Every frame, picks the target mesh's sprite from the bone's z rotation: strictly between min and
 * max it shows sprFlip, elsewhere sprDefault, and isFlip swaps the two. With the defaults 180 and
 * 270, a rotation of 200 gives sprFlip and 270 itself gives sprDefault.
 */
using UnityEngine;
using Anima2D;

/// <summary>
/// 不推荐，撞车。
/// 骨骼反向换图专用，当旋转到一定值时使用反向的图片
/// </summary>
[ExecuteInEditMode]
public class Anim_ChangeByRot : MonoBehaviour {
    [SerializeField, ZenveRix.DisableEdit]
    Transform bone;
    [SerializeField]
    SpriteMeshInstance target;
    [SerializeField]
    SpriteMesh sprDefault;
    [SerializeField]
    SpriteMesh sprFlip;
    [SerializeField]
    bool isFlip;

    SpriteMesh mSpr;
    /// <summary>
    /// Writes to the target only when the sprite changes, so an unchanged result costs no
    /// assignment each frame.
    /// </summary>
    SpriteMesh curSpr {
        get { return mSpr; }
        set {
            if(mSpr != value) {
                mSpr = value;
                target.spriteMesh = value;
            }
        }
    }

    /// <summary>
    /// 最小角度，当旋转大于此值时换默认图
    /// </summary>
    [SerializeField]
    float min = 180;
    /// <summary>
    /// 最大角度，当旋转小于此值时换默认图
    /// </summary>
    [SerializeField]
    float max = 270;

    /// <summary>
    /// Clears the captured sprite, bone and default sprite, then reruns Start so all three are
    /// taken again from the target.
    /// </summary>
    [ContextMenu("Init")]
    void Init() {
        mSpr = null;
        bone = null;
        sprDefault = null;
        Start();
    }

    /// <summary>
    /// Fills only what is missing: the bone comes from the target's first bone, and the default
    /// sprite from the mesh as it is now.
    /// </summary>
    void Start() {
        if(target) {
            if(mSpr == null) {
                mSpr = target.spriteMesh;
            }
            if(bone == null) {
                bone = target.bones[0].transform;
            }
            if(sprDefault == null) {
                sprDefault = target.spriteMesh;
            }
        }
    }

    void Update() {
        if(target && sprDefault && sprFlip && bone) {
            float rot = Mathf.Abs(bone.localEulerAngles.z);
            if(rot > 360) {
                rot %= 360;
            }
            if(min < rot && rot < max) {
                curSpr = isFlip ? sprDefault : sprFlip;
            } else {
                curSpr = isFlip ? sprFlip : sprDefault;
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
