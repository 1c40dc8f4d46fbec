/*
 * Builds a 2D dancer's skinned body from a sprite resource set and plays legacy Animation clips on
 * it. Init(ModelRole) maps the model's template id to a resource id and calls Init(int), which
 * copies head placement and assigns meshes to the head, body, arm and leg parts; it then applies
 * the lock state. Play replaces the Animation's current default clip, records clip, wrap mode and
 * speed in the cur fields, and raises eventOnPlayAnim. CrossFade and CrossFadeToBase blend instead
 * of switching at once. SetLock swaps every body renderer for the lock mesh, or back again.
 */
using ZenveRix;
using UnityEngine;
using System.Collections;
using Anima2D;

public class Anim_RoleCtrl : MonoBehaviour
{
    public delegate void DelPlay();

    /// <summary>
    /// Raised by Play through EventOnPlay after the clip has started and its first frame is
    /// sampled; CrossFade and CrossFadeToBase do not raise it.
    /// </summary>
    public DelPlay eventOnPlayAnim;

    /// <summary>
    /// 舞者身体的动画组件
    /// </summary>
    [SerializeField]
    private Animation anim;

    /// <summary>
    /// 左手
    /// </summary>
    [SerializeField]
    private SpriteMeshInstance aniLeftArm;
    /// <summary>
    /// 右手
    /// </summary>
    [SerializeField]
    private SpriteMeshInstance aniRightArm;
    /// <summary>
    /// 左脚_上
    /// </summary>
    [SerializeField]
    private SpriteMeshInstance aniLeftLeg1;
    /// <summary>
    /// 左脚_小腿
    /// </summary>
    [SerializeField]
    private SpriteMeshInstance aniLeftLeg2;
    /// <summary>
    /// 右脚_上
    /// </summary>
    [SerializeField]
    private SpriteMeshInstance aniRightLeg1;
    /// <summary>
    /// 右脚_小腿
    /// </summary>
    [SerializeField]
    private SpriteMeshInstance aniRightLeg2;

    /// <summary>
    /// 身体部分本身
    /// </summary>
    [SerializeField]
    private Anim2D_AutoOrder aniBody;
    /// <summary>
    /// 头部节点
    /// </summary>
    [SerializeField]
    private Anim_RoleHeadCtrl2 headCtrl;

    /// <summary>
    /// 转头的骨骼
    /// </summary>
    [SerializeField]
    private Transform transListenBone;

    /// <summary>
    /// 资源ID
    /// </summary>
    public int TestId = 1;

    private ModelRole modelRole;
    /// <summary>
    /// 锁住的mesh
    /// </summary>
    [SerializeField]
    private GameObject goLockMesh;

    /// <summary>
    /// 表情控制节点
    /// </summary>
    [SerializeField]
    private ExpressionCtrl expressionCtrl;

    /// <summary>
    /// 相当于是嘴巴的位置
    /// </summary>
    public Transform transDialog;

    /// <summary>
    /// The last clip, wrap mode and speed given to Play (CrossFade updates only clip and wrap
    /// mode); nothing in this class reads them back.
    /// </summary>
    [SerializeField]
    [DisableEdit]
    private AnimationClip curClip;
    [SerializeField]
    [DisableEdit]
    private WrapMode curWarpMode;
    [SerializeField]
    [DisableEdit]
    private float curSpeed = 1;

    /// <summary>
    /// When set in the inspector, Start builds the body from TestId without any ModelRole.
    /// </summary>
    public bool isTestByStart;

    void Start()
    {
        if(isTestByStart)Init(TestId);
    }

    /// <summary>
    /// The object name embeds the template id rather than the resource id, e.g. templateID 12 gives
    /// "Dancer_12"; the body is locked whenever m.HasRole() is false.
    /// </summary>
    public void Init(ModelRole m)
    {
        int resID =  StaticRole.GetResId(m.templateID);
        Init(resID);
        gameObject.name = "Dancer_"+m.templateID;

        SetLock(!m.HasRole());
    }

    public void Init(int resId)
    {
        var spr = ResourcesInstance<ResDancerSprite>.instance.GetBody(resId);
        // Head placement and name are copied only when the resource has a head object; otherwise
        // headCtrl keeps whatever position and name it already had.
        if (spr.goHead)
        {
            headCtrl.transform.localPosition = spr.goHead.transform.localPosition;
            // Child 0 must exist under both head objects, since GetChild throws on a missing
            // index.
            headCtrl.transform.GetChild(0).localPosition = spr.goHead.transform.GetChild(0).localPosition;
            headCtrl.name = spr.goHead.name;
        }
        headCtrl.Init(spr.sprBodyHeadFordward ,spr.sprBodyHeadBackward, spr.sprBodyFace);
        aniBody.SetMesh(spr.sprBodyForward, spr.sprBodyBackward);
        aniLeftArm.spriteMesh = spr.sprLeftArm;
        aniRightArm.spriteMesh = spr.sprRightArm;
        aniLeftLeg1.spriteMesh = spr.sprLeftLeg01;
        aniLeftLeg2.spriteMesh = spr.sprLeftLeg02;
        aniRightLeg1.spriteMesh = spr.sprRightLeg01;
        aniRightLeg2.spriteMesh = spr.sprRightLeg02;
    }

    public void InitByRandom()
    {
        // The same random id serves both as the resource id for Init and as the key for the sex
        // lookup.
        var id = StaticJson<StaticRoleNPCRes>.Instance().GetRandomRes();
        Init(id);

        if (expressionCtrl)
        {
            // Sex code 1 counts as male; any other value is passed as not male.
            bool isMale = StaticJson<StaticRole>.Instance().GetSex(id) == 1;
            expressionCtrl.InitSex(isMale);
        }
    }

    /// <summary>
    /// The old default clip is removed before the new one is added, so the Animation holds one clip
    /// from Play at a time; a null clip still removes the current clip and then plays nothing.
    /// </summary>
    public void Play(AnimationClip clip,WrapMode wm = WrapMode.Default,float speed =1)
    {
        if (anim == null)
        {
            return;
        }
        if (anim.clip != null)
        {
            anim.RemoveClip (anim.clip);
        }

        if (clip != null)
        {
            // Re-enables the component if it was turned off, because a disabled Animation does not
            // advance.
            if (!anim.enabled)anim.enabled = true;
            curClip = clip;
            curWarpMode = wm;
            anim.AddClip (clip, clip.name);
            anim.clip = clip;
            anim.wrapMode = wm;
            curSpeed = speed;
            // Speed is set through the AnimationState, which exists only after AddClip has
            // registered the clip under its name.
            anim[curClip.name].speed = curSpeed;
            anim.Play ();
            // Sample applies the first frame at once, so the new pose shows this frame instead of
            // waiting for the next animation update.
            anim.Sample ();
            EventOnPlay ();
        }
    }

    public void PlayWaitForTime(AnimationClip clip,float time,WrapMode wm = WrapMode.Default)
    {
        // Coroutines cannot start on an inactive object, so a call made while inactive is dropped;
        // the delayed Play then runs at speed 1.
        if (gameObject.activeSelf) 
        {
            StartCoroutine (WaitForPlay (clip, time,wm));
        }
    }

    IEnumerator WaitForPlay(AnimationClip clip,float time,WrapMode wm = WrapMode.Default)
    {
        yield return new WaitForSeconds (time);
        Play (clip,wm);
    }

    public void EventOnPlay()
    {
        if (eventOnPlayAnim != null)
        {
            eventOnPlayAnim ();
        }
    }

    public void CrossFade(AnimationClip clip,WrapMode wm = WrapMode.Default)
    {
        if (anim == null)
        {
            return;
        }
        // A clip that is still playing is kept, so CrossFade has something to blend from during
        // its 0.5 second fade; speed and the enabled flag are left as they are.
        if (anim.clip != null && !anim.isPlaying)
        {
            anim.RemoveClip (anim.clip);
        }

        if (clip != null)
        {
            curClip = clip;
            curWarpMode = wm;
            anim.AddClip (clip, clip.name);
            anim.clip = curClip;
            anim.wrapMode = curWarpMode;
            anim.CrossFade (clip.name,0.5f);
        }
    }

    public void CrossFadeToBase()
    {
        if (anim == null)
        {
            return;
        }
        AnimationClip clip = ResourcesInstance<ResDancerAnim>.instance.animBase;
        if (clip != null)
        {
            // The base clip is added only once and is never made the default clip, so Play's
            // RemoveClip of anim.clip leaves it registered.
            if (anim.GetClip (clip.name) == null)
            {
                anim.AddClip (clip, clip.name);
            }
            anim.CrossFade (clip.name, 0.2f);
        }
    }

    public void SetLock(bool isLock)
    {
        // Does nothing at all when no lock mesh is assigned; otherwise the lock mesh and every
        // head and body renderer are always set to opposite states.
        if (goLockMesh)
        {
            goLockMesh.SetActive (isLock);
            //头部
            headCtrl.SetSprEnable(!isLock);
            //身体部分
            aniBody.spriteMesh.cachedRenderer.enabled = !isLock;
            aniLeftArm.cachedRenderer.enabled = !isLock;
            aniRightArm.cachedRenderer.enabled = !isLock;
            aniLeftLeg1.cachedRenderer.enabled = !isLock;
            aniLeftLeg2.cachedRenderer.enabled = !isLock;
            aniRightLeg1.cachedRenderer.enabled = !isLock;
            aniRightLeg2.cachedRenderer.enabled = !isLock;
        }
    }

    /// <summary>
    /// 隐藏头部
    /// </summary>
    public void HideHead()
    {
        headCtrl.SetSprEnable(false);
    }

    /// <summary>
    /// 获取嘴巴的节点
    /// </summary>
    public Transform GetDialogTrans()
    {
        // Falls back to the dancer's root transform when no mouth point is assigned.
        if (transDialog)
        {
            return transDialog;
        }
        else
        {
            return transform;
        }
    }

    /// <summary>
    /// 随机转向
    /// </summary>
    public void RandomTurn()
    {
        if (transListenBone)
        {
            // When KMTools.OddsByFloat(50) is true, the bone's Y scale is negated; a second hit
            // flips it back, so this toggles the facing rather than setting it.
            if (KMTools.OddsByFloat (50))
            {
                var scale = transListenBone.localScale;
                scale.y = -scale.y;
                transListenBone.localScale = scale;
            }
        }
    }

    public void KMDebug()
    {
        Debug.Log(" ---------KMDebug----------",gameObject);
        // Debug hook: loops the jump clip at 1.5x speed.
        Play (ResourcesInstance<ResDancerAnim>.instance.animDancerJump, WrapMode.Loop, 1.5f);
    }

    /// <summary>
    /// Adds an inspector context-menu item that rebuilds the body from TestId.
    /// </summary>
    [ContextMenu("设置资源")]
    void KMSetId()
    {
        Init (TestId);
    }

    public void KMEditor()
    {
        Debug.Log(" ---------KMEditor----------",gameObject);
        Play (ResourcesInstance<ResDancerAnim>.instance.animDancerHead, WrapMode.Loop, 1.5f);
    }
}
