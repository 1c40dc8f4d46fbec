/*
 * Shows one dance type's handbook page: the type's roles as animated models rendered by a camera
 * into a RenderTexture, one button per move, and a list of music items from music achievements.
 * Init subscribes to unlock and new-move events and refreshes when they concern this group. The
 * camera is switched on only for the frames a clip is applied, so the RawImage keeps the last
 * rendered pose.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Rendering;

public class UIHandBookGroup : MonoBehaviour
{
    [SerializeField]
    Text txtTitle;
    [SerializeField]
    GameObject goParent;
    [SerializeField]
    Transform[] trans;
    [SerializeField]
    Camera camRen;
    [SerializeField]
    RawImage rawImage;
    [SerializeField]
    Button[] btnsAction;

    [SerializeField]
    GameObject parentMusic;
    [SerializeField]
    UIMusicItem prbMusicItem;

    HandBookGroup mGroup;

    /// <summary>
    /// True while the clip sequence runs; a second move cannot start until it ends.
    /// </summary>
    bool isPlaing;

    List<Anim_RoleCtrl> animRoles = new List<Anim_RoleCtrl>();
    List<UIMusicItem> curMusicList = new List<UIMusicItem>();

    void Start()
    {

    }

    public void Init(HandBookGroup grp,RenderTexture tex)
    {
        // Refresh runs first and creates the music items through GetMusicItem, so the loop below
        // reuses them.
        Refresh(grp);

        camRen.targetTexture = tex;
        rawImage.texture = tex;

        for (int i = 0; i < grp.musicAch.Count; i++)
        {
            UIMusicItem ui = GetMusicItem(i);
            ui.RefreshByHandBookGroup(this, grp.musicAch[i].modelMusic);
        }

        // Turns the render camera off 0.1 seconds later, after its first frames are drawn.
        Invoke("InvokeSetCam",0.1f);

        HandBookManager.eventOnUnlock += CheckRefresh;
        RoleActionData.eventOnAddAction += OnAddAction;
    }

    void OnDestroy()
    {

        HandBookManager.eventOnUnlock -= CheckRefresh;
        RoleActionData.eventOnAddAction -= OnAddAction;
    }

    void CheckRefresh(ModelRole m)
    {
        if (mGroup.modelRoles.Contains(m))
        {
            Refresh();
        }
    }

    /// <summary>
    /// Creates items from the prefab until index exists, then returns the pooled one; items are
    /// never removed.
    /// </summary>
    UIMusicItem GetMusicItem(int index)
    {
        if (index < curMusicList.Count)
        {
            return curMusicList[index];
        }

        var at = KMTools.AddChild<UIMusicItem>(parentMusic, prbMusicItem, true, false);
        curMusicList.Add(at);

        return GetMusicItem(index);
    }

    void OnAddAction(ModelRoleDance m)
    {
        if (m.dType == (int)mGroup.danceType)
        {
            RefreshAction();
        }
    }

    void InvokeSetCam()
    {
        SetCam(false);
    }

    public void Refresh()
    {
        Refresh(mGroup);
    }

    public void Refresh(HandBookGroup grp)
    {

        mGroup = grp;

        KMUITools.SetText(txtTitle, StaticAchievementDance.GetDanceDesc(grp.intTp));

        for (int i = 0; i < grp.modelRoles.Count; i++)
        {
            // Role i stands at trans[i], so trans needs at least as many entries as the group has
            // roles.
            GetAnim(i).Init(grp.modelRoles[i]);
            GetAnim(i).transform.position = trans[i].position;
        }

        for (int i = 0; i < grp.musicAch.Count; i++)
        {
            UIMusicItem ui = GetMusicItem(i);
            ui.SetButtonAct(grp.musicAch[i].isUnlock);
        }


        RefreshAction();
    }


    void RefreshAction()
    {
        for (int i = 0; i < mGroup.listModelRoleDance.Count; i++)
        {
            // Button i tracks move i, so btnsAction needs at least as many entries as
            // listModelRoleDance.
            KMUITools.SetButtonColor(btnsAction[i], mGroup.listModelRoleDance[i].IsUnlock());
        }
    }

    /// <summary>
    /// Each time the page is enabled, the camera renders one frame of the idle pose.
    /// </summary>
    void OnEnable()
    {
        StartCoroutine(PlayIdle());
    }

    IEnumerator PlayIdle()
    {
        SetCam(true);
        PlayAnim(ZenveRix.ResourcesInstance<ResDancerAnim>.instance.animIdleByOnePer);
        yield return new WaitForEndOfFrame();
        SetCam(false);
    }

    void OnDisable()
    {
        // Coroutines stop only mid-sequence, and clearing isPlaing lets the next BtnAction start
        // again.
        if (isPlaing)
        {
            StopAllCoroutines();
            isPlaing = false;
        }
    }

                    #region Button

    public void BtnAction(int index)
    {
        BtnSound.PlayBtnClick();

        // A locked move only shows a toast; an unlocked one moves the detail marker to its button
        // and plays its clips unless a sequence is already playing.
        var m = mGroup.listModelRoleDance[index];
        if (m.IsUnlock())
        {
            UIHandBookPanel.instance.SetDetail(btnsAction[index].transform, m);
            if (!isPlaing)
            {
                StartCoroutine(PlayAnim(m.GetClips().ToArray()));
            }
        }
        else
        {
            ToastManager.Show("未解锁此动作");
        }
    }

    public void BtnMusic(ModelMusic m)
    {
        BtnSound.PlayBtnClick();

        // The toast shows the lock state, but the dance starts either way: the list closes, music
        // and combo are set up, windows hide and the handbook dance flow begins.
        var achDance = mGroup.GetMusic(m);
        string str = achDance.isUnlock ? "已解锁" : "未解锁";
        str += ",音乐：" + m.Info;
        ToastManager.Show(str);


        parentMusic.SetActive(false);

        Singleton<RhythmFlowCtrl>.instance.InitHandBookMusic(m.templateID);

        Singleton<ComboManager>.instance.ReInit();

        UIPopupCtrl.instance.HideAllWindow();

        BattleFlow.HandBookDance();
    }


    public void BtnShowMusic()
    {
        BtnSound.PlayBtnClick();

        parentMusic.SetActive(!parentMusic.activeSelf);
    }

    #endregion

    Anim_RoleCtrl GetAnim(int index)
    {
        if (index < animRoles.Count)
        {
            return animRoles[index];
        }

        // Roles are cloned from the panel's shared prefab and pooled like the music items.
        var at = KMTools.AddChild<Anim_RoleCtrl>(goParent, UIHandBookPanel.instance.prbAnimRole, true, false);
        animRoles.Add(at);

        return GetAnim(index);
    }

    IEnumerator PlayAnim(AnimationClip[] clips)
    {
        // Each clip gets two rendered frames, then half a second with the camera off; idle follows
        // the same way. Three clips take about 1.5 seconds plus a few frames.
        isPlaing = true;

        for (int i = 0; i < clips.Length; i++)
        {                                            // 让镜头空一会，看到Idle收回间隙
            SetCam(true);
            PlayAnim(clips[i]);
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
            SetCam(false);
            yield return new WaitForSeconds(0.5f);
        }

        // 播放一次Idle

        SetCam(true);
        PlayAnim(ZenveRix.ResourcesInstance<ResDancerAnim>.instance.animIdleByOnePer);
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        SetCam(false);

        isPlaing = false;
    }

    void PlayAnim(AnimationClip clip)
    {
        for (int i = 0; i < animRoles.Count; i++)
        {
            animRoles[i].Play(clip, WrapMode.Default, 1);
        }
    }

    void SetCam(bool isActive)
    {
        camRen.gameObject.SetActive(isActive);
    }

    public void BtnHidePop()
    {
        parentMusic.SetActive(false);
    }

    #region ZenveRix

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
