/*
 * Represents one reborn shop slot. Init assigns the slot index, which sets the lock state and
 * background. Refresh binds a ModelVersusSkill and shows its level, costs, max-level state and
 * icon. A slot unlocks once the PVP player level reaches the level StaticVersus lists for that
 * index. OnClick passes the slot to the reborn panel singleton.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIRebornItem : MonoBehaviour
{
    #region
    [SerializeField] GameObject goLock;
    [SerializeField] GameObject goUnlock;
    [SerializeField] Text txtLockInfo;

    [SerializeField] Image imgBackGround;

    [SerializeField] GameObject goLevelParent;
    [SerializeField] Text txtLevel;
    [SerializeField] GameObject goMaxLevel;
    [SerializeField] GameObject goNotMaxLv;

    [SerializeField] Text txtCost;
    [SerializeField] Text txtCostByDiamond;

    [SerializeField] Image imgIcon;
    /// <summary>
    /// This holds index + 1, so 0 means Init has not run yet.
    /// </summary>
    int versusId;

    #endregion

    public ModelVersusSkill model
    {
        get;private set;
    }
    public bool IsUnlock
    {
        get
        {
            // versusId is 1-based, which is why it is shifted back to the 0-based index
            // StaticVersus expects.
            return Singleton<PVPPlayerManager>.instance.level >= StaticJson<StaticVersus>.Instance().GetLevelByIndex( versusId - 1 );
        }
    }
    public string LockText
    {
        get
        {
            return "尬舞等级" + StaticJson<StaticVersus>.Instance().GetLevelByIndex( versusId - 1 ) + "级解锁";
        }
    }
    
    // Use this for initialization
    void Start()
    {
        
    }
    private void OnEnable()
    {
        // The check is skipped before Init, and it runs only while the lock is showing, so an
        // unlocked slot never reverts.
        if( versusId != 0 )
        {
            if( goLock.activeSelf )
            {
                CheckUnlock();
            }
        }
    }
    void CheckUnlock()
    {
        if( IsUnlock )
        {
            goLock.SetActive( false );
            goLevelParent.SetActive( true );
            if( goUnlock )
            {
                goUnlock.SetActive( true );
            }
        }
        else
        {
            goLevelParent.SetActive( false );
            goLock.SetActive( true );
            txtLockInfo.text = LockText;
            if( goUnlock )
            {
                goUnlock.SetActive( false );
            }
        }
    }
    public void Init( int index )
    {
        versusId = index + 1;
        CheckUnlock();
        if( imgBackGround )
        {
            imgBackGround.sprite = SpriteRes.GetRebornBackGround( index );
        }
    }

    public void Refresh()
    {
        // This reuses the model from the last Refresh(m), so calling it before any model is bound
        // passes null.
        Refresh( model );
    }
    public void Refresh( ModelVersusSkill m )
    {
        model = m;
        txtLevel.text = m.level + string.Empty;
        txtCost.text = m.Cost + string.Empty;
        if( txtCostByDiamond )
        {
            txtCostByDiamond.text = m.Diamond + string.Empty;
        }

        goMaxLevel.SetActive( m.IsMaxLevel );
        goNotMaxLv.SetActive( !m.IsMaxLevel );

        // The previous sprite stays in place when the skill has no icon.
        if( imgIcon && m.modelSkill.sprIcon )
        {
            imgIcon.sprite = m.modelSkill.sprIcon;
        }
    }
    public void OnClick()
    {
        UIRebornPanel.instance.ClickItem( this );
    }

    #region gm
    public void KMDebug()
    {
        Debug.Log( " ---------KMDebug----------", this.gameObject );
    }
    public void KMEditor()
    {
        Debug.Log( " ---------KMEditor----------", this.gameObject );
    }
    #endregion
}
