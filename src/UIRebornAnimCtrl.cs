/*
 * Drives the overlay shown after a reborn. It subscribes to RebornManager.eventOnReborn while
 * alive and fills whichever text fields are assigned with the last reborn's coin breakdown and
 * skill bonuses. Separately, PlayRandomAnim activates one of several animators and records its
 * clip length. BtnClose only works after SetToClick has been called, so the overlay cannot be
 * dismissed before that point.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIRebornAnimCtrl : MonoBehaviour
{
    #region
    public static UIRebornAnimCtrl instance;
    [SerializeField] Animator[] animators;
    [SerializeField] GameObject goParent;
    Animator curAnim;
    [SerializeField]Text txtLevel;
    [SerializeField]Text txtFloor;
    [SerializeField]Text txtPlayer;
    [SerializeField]Text txtOther;
    [SerializeField]Text txtSum;
    [SerializeField]Text txtSkillAdd;
    [SerializeField]Text txtSkillAdd2;

    public float animLength;
    /// <summary>
    /// This flag gates BtnClose and is cleared again on every successful close.
    /// </summary>
    bool canClick;

    #endregion
    
    public bool IsShowing
    {
        get { return goParent.activeSelf; }
    }
    void Awake()
    {
        instance = this;
    }
    /// <summary>
    /// The overlay starts hidden, and subscribing here is matched by the unsubscribe in OnDestroy.
    /// </summary>
    void Start()
    {
        RebornManager.eventOnReborn += OnReborn;
        goParent.SetActive( false );
    }
    void OnDestroy()
    {
        RebornManager.eventOnReborn -= OnReborn;
    }
    /// <summary>
    /// Each text is optional, so only the assigned fields are filled. Skill additions are shown as
    /// "+N%".
    /// </summary>
    [ContextMenu("Show")]
    private void OnReborn()
    {
        goParent.SetActive( true );
        if( txtLevel )
        {
            txtLevel.text = RebornManager.LastLevelCoin.ToString();
        }
        if( txtFloor )
        {
            txtFloor.text = RebornManager.LastFloorCoin.ToString();
        }
        if( txtPlayer )
        {
            txtPlayer.text = RebornManager.LastPlayerCoin.ToString();
        }
        if( txtOther )
        {
            txtOther.text = RebornManager.LastOtherCoin.ToString();
        }
        if( txtSum )
        {
            txtSum.text = RebornManager.LastSumCoin.ToString();
        }
        if( txtSkillAdd )
        {
            txtSkillAdd.text = "+" + RebornManager.LastSkillAdd + "%";
        }
        if( txtSkillAdd2 )
        {
            txtSkillAdd2.text = "+" + RebornManager.LastSkillAdd2 + "%";
        }
    }

    [ContextMenu( "Play Random Ani" )]
    public void PlayRandomAnim()
    {
        // The integer overload of Random.Range excludes its upper bound, so any animator index can
        // be chosen.
        curAnim = animators[Random.Range( 0, animators.Length )];
        curAnim.gameObject.SetActive( true );
        // The length is read from layer 0's current state right after activation.
        animLength = curAnim.GetCurrentAnimatorStateInfo( 0 ).length;
    }
    public void HideAnim()
    {
        if( curAnim )
        {
            curAnim.gameObject.SetActive( false );
        }
    }
    public void SetToClick()
    {
        canClick = true;
    }
    /// <summary>
    /// Popups are closed and the music faded only when a UIPopupCtrl instance exists, but the
    /// cancel sound plays on every accepted close.
    /// </summary>
    public void BtnClose()
    {
        if( canClick )
        {
            goParent.SetActive( false );
            canClick = false;
            if( UIPopupCtrl.instance )
            {
                UIPopupCtrl.instance.HideAllWindow();
                BGMCtrl.FadeIn( "BGM_Normal" );
            }
            BtnSound.PlayBtnCancel();
        }
    }
}
