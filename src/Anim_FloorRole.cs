/*
 * Runs a floor character's idle behaviour: a looping random idle, sleep or anger clip, and a timed
 * talk state. While enabled it is registered with F_RoleAnimCtrl, and UpdateStateEvent advances
 * two countdowns by Time.deltaTime. dialogTime counts down the talk state, and waitTime counts
 * down to the next random clip. Init must run before PlayNext, SetToState, SetStateToIdle or the
 * expression methods, because they read normalView.model and role. While the model reports
 * HasCase, PlayNext, SetToState and SetStateToIdle do nothing, which freezes the current clip and
 * expression.
 */
using UnityEngine;

public class Anim_FloorRole : MonoBehaviour {

    [SerializeField]
    private Anim_RoleCtrl mAnim;
    [SerializeField]
    private ExpressionCtrl expressionCtrl;
    [SerializeField]
    private AnimationClip idleClip;
    /// <summary>
    /// Shared NPC clips are read from the ResDancerAnim resource on every access. They are not
    /// cached here.
    /// </summary>
    private AnimationClip clipsIdle
    {
        get
        {
            return ZenveRix.ResourcesInstance<ResDancerAnim>.instance.animNpcIdle;
        }
    }
    private AnimationClip clipsTalk
    {
        get
        {
            return ZenveRix.ResourcesInstance<ResDancerAnim>.instance.animNpcTalk;
        }
    }
    private AnimationClip clipsSleep
    {
        get
        {
            return ZenveRix.ResourcesInstance<ResDancerAnim>.instance.animNpcSleep;
        }
    }
    private AnimationClip clipsWtf
    {
        get
        {
            return ZenveRix.ResourcesInstance<ResDancerAnim>.instance.animNpcWtf;
        }
    }
    /// <summary>
    /// Seconds left in the talk state; zero or less means no dialog is running. PlayDialog sets it.
    /// </summary>
    [SerializeField]
    [ZenveRix.DisableEdit]
    private float dialogTime = 0f;
    public bool isTestPlay;
    [SerializeField]
    private FloorSort fSort;
    [SerializeField]
    [ZenveRix.DisableEdit]
    private FloorView_Normal normalView;
    [SerializeField]
    [ZenveRix.DisableEdit]
    private FloorDialog dialog;
    private ModelRole role;
    public bool isUpdate = true;
    /// <summary>
    /// Seconds until PlayNext picks a new clip. After each pick it is reset to that clip's length.
    /// </summary>
    public float waitTime = 1f;
    /// <summary>
    /// Binds the role to its floor view: it caches the view and its role model, and initialises the
    /// animator with that role.
    /// </summary>
    public void Init(FloorView_Normal fvn)
    {
        normalView = fvn;
        role = fvn.model.modelRole;
        mAnim.Init(role);
        if (fSort)
        {
            fSort.Refresh();
        }
    }

    void Start()
    {
        if(mAnim == null)
        {
            mAnim = GetComponent<Anim_RoleCtrl>();
        }
    }

    private void OnEnable()
    {
        F_RoleAnimCtrl.AddAnim(this);
    }

    private void OnDisable()
    {
        F_RoleAnimCtrl.RemoveAnim(this);
    }

    public void SetToBoss()
    {
        SetStateToIdle();
        StopDialog();
    }

    public void SetToNormal()
    {
        SetStateToIdle();
    }

    /// <summary>
    /// Tick for both timers, so dialog always takes priority over random idling. When dialogTime
    /// drops from 0.3 to zero or below, the dialog is closed and idleClip resumes. Only on a later
    /// tick does waitTime start counting again.
    /// </summary>
    public void UpdateStateEvent()
    {
        if(isUpdate == false)
        {
            return;
        }
        if (mAnim == null)
        {
            return;
        }
        if (dialogTime > 0)
        {
            dialogTime -= Time.deltaTime;
            if(dialogTime <= 0)
            {
                StopDialog();
                mAnim.Play(idleClip, WrapMode.Loop, 1f);
            }
        }
        else
        {
            // The comparison is strictly less than zero. If PlayNext returns early because of a
            // case, waitTime stays negative, so PlayNext is tried again on every tick until the
            // case clears.
            waitTime -= Time.deltaTime;
            if (waitTime < 0)
            {
                PlayNext();
            }
        }
        
    }

    [ContextMenu("播放下一个动画")]
    void PlayNext()
    {
        if (normalView.model.HasCase())
        {
            return;
        }
        // 睡觉 待机 生气
        int r = KMTools.Odds(GlobalParms.GetFloat("ownerIdleRare"), GlobalParms.GetFloat("ownerSleepRare"));
        AnimationClip ac = null;
        switch (r)
        {
            case 0:
                ac = this.clipsIdle;
                // SetStateToIdle also hides the expression and starts idleClip. The Play call
                // below then replaces it with the shared idle clip.
                SetStateToIdle();
                break;
            case 1:
                ac = this.clipsSleep;
                SetToState(ExpressionMain.Sleep);
                break;
            default:
                ac = this.clipsWtf;
                SetToState(ExpressionMain.Anger);
                break;
        }
        float ftime = ac.length;
        waitTime = ftime;
        mAnim.Play(ac, WrapMode.Loop, 1f);

    }

    /// <summary>
    /// Starts a timed talk state. If Init was never called, the owning FloorView_Normal is looked
    /// up in the parents. The talk clip loops and the face expression is hidden until
    /// UpdateStateEvent counts dialogTime down to zero.
    /// </summary>
    public void PlayDialog(float time)
    {
        if(normalView == null)
        {
            normalView = KMTools.FindInParents<FloorView_Normal>(gameObject);
        }
        if (normalView)
        {
            dialog = normalView.ShowDialog(mAnim, false);
        }
        mAnim.Play(clipsTalk, WrapMode.Loop, 1f);
        HideExpression();
        dialogTime = time;
    }

    /// <summary>
    /// Hides the view's dialog only when this role opened one. This keeps repeated calls harmless.
    /// </summary>
    public void StopDialog()
    {
        if (normalView && dialog)
        {
            normalView.HideDialog();
            dialog = null;
        }
    }

    public void SetToState(ExpressionMain e)
    {
        if (normalView.model.HasCase())
        {
            return;
        }
        ShowExpresssion(e);
    }

    public void SetStateToIdle()
    {
        if (normalView.model.HasCase())
        {
            return;
        }
        HideExpression();
        mAnim.Play(idleClip, WrapMode.Loop, 1f);
    }

    /// <summary>
    /// The face expression changes only when the role allows it. Otherwise the call is ignored.
    /// </summary>
    public void ShowExpresssion(ExpressionMain e)
    {
        if (role.CanChangeFace)
        {
            expressionCtrl.ShowManagerExp(e);
        }
    }

    public void HideExpression()
    {
        if (role.CanChangeFace)
        {
            expressionCtrl.Hide();
        }
    }

    #region 空函数 - - -

    public void KMDebug()
    {
        Debug.Log(" ---------KMDebug----------", gameObject);
    }

    public void KMEditor()
    {
        Debug.Log(" ---------KMEditor----------", gameObject);
    }

    #endregion

}
