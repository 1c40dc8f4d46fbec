/*
 * Displays a hit judgement as text, a fading tween, a tap effect, one of four images and an
 * animation. With isListener set, it listens to the player or opponent hit event, chosen by
 * isPlayer. UIComboLevelCtrl can also place it through Set and take it back through AddToGc.
 * imgCurShow tracks the one enabled judgement image.
 */
using UnityEngine;
using UnityEngine.UI;
using uTools;
public class UIComboLevel : MonoBehaviour
{
    [SerializeField]
    private Text text;
    [SerializeField]
    private Image img;
    [SerializeField]
    private TweenAlpha twnAlpha;

    [SerializeField]
    private GameObject prbFxTap;

    [SerializeField]
    private Image imgGood;
    [SerializeField]
    private Image imgGreat;
    [SerializeField]
    private Image imgPerfect;
    [SerializeField]
    private Image imgMiss;

    [SerializeField]
    private Animator animLevel;


    [SerializeField]
    private bool isListener = true;

    [SerializeField]
    private bool isPlayer = true;

    Image imgCurShow;

    /// <summary>
    /// Created from prbFxTap on first access and reused after that.
    /// </summary>
    GameObject fx
    {
        get
        {
            if (mFx == null)
            {
                mFx = KMTools.AddGameObj(gameObject, prbFxTap);
            }
            return mFx;
        }
    }
    GameObject mFx;

    void Start()
    {
        if (isListener)
        {
            if (isPlayer)
            {
                ComboManager.eventOnHit += OnHit;
            }
            else
            {
                PVPTargetComboManager.eventOnHit += OnHit;
            }
        }
    }

    void OnDestroy()
    {
        // Removes the handler Start added, so the static event no longer calls into a destroyed
        // component.
        if (isListener)
        {
            if (isPlayer)
            {
                ComboManager.eventOnHit -= OnHit;
            }
            else
            {
                PVPTargetComboManager.eventOnHit -= OnHit;
            }
        }
    }

    void OnEnable()
    {
        if (text)
        {
            text.text = string.Empty;
        }

        if (imgCurShow)
        {
            imgCurShow.enabled = false;
        }

        // Starting from no image means the next OnHit has nothing earlier to hide.
        imgCurShow = null;
    }

    void OnHit(ComboType tp)
    {
        if (text)
        {
            text.text = ComboManager.GetComboLevelDesc(tp);
        }

        if (twnAlpha)
        {
            twnAlpha.ResetToBeginning();
            twnAlpha.PlayForward();
        }

        if (prbFxTap)
        {
            // The tap effect shows for every judgement except Miss, which hides it.
            fx.SetActive(tp != ComboType.Miss);
        }

        Image curShow = null;
        switch (tp)
        {
            case ComboType.Good:
                curShow = imgGood;
                break;
            case ComboType.Great:
                curShow = imgGreat;
                break;
            case ComboType.Perfect:
                curShow = imgPerfect;
                break;
            case ComboType.Miss:
                curShow = imgMiss;
                break;
        }

        // The previous image is turned off before the new one turns on, so at most one judgement
        // image shows; an unassigned image leaves none visible.
        if (imgCurShow)
        {
            imgCurShow.enabled = false;
        }
        imgCurShow = curShow;
        if (imgCurShow)
        {
            imgCurShow.enabled = true;
        }

        if (animLevel)
        {
            animLevel.Play("EnemyHit@Show", 0, 0);
        }
    }

    void SetPos(Transform t)
    {
        transform.position = t.position;
    }

    public void Set(Transform t, ComboType tp, Sprite spr)
    {
        // Position is set first, then the shared hit display runs; the sprite goes on img,
        // separate from the four judgement images.
        SetPos(t);
        OnHit(tp);

        if (img)
        {
            img.sprite = spr;
        }
    }

    public void AddToGc()
    {
        // Hands this popup to the controller's reuse list; nothing here deactivates it.
        UIComboLevelCtrl.instance.AddToGc(this);
    }

    void Update()
    {

    }

    public void KMDebug()
    {
        Debug.Log(" ---------KMDebug----------", gameObject);
    }

    public void KMEditor()
    {
        Debug.Log(" ---------KMEditor----------", gameObject);
    }
}
