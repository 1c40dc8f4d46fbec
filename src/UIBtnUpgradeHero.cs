/*
 * Upgrade button that tells a plain tap from a force press. Pointer down arms a press and enables
 * the FSM; while pressed, Update watches for a force-touch trigger that reveals the 10x and 100x
 * buttons through the panel and gives one light haptic pulse. The click that follows a force press
 * is swallowed, so only a plain tap calls the panel's single upgrade.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using TapticPlugin;

public class UIBtnUpgradeHero : MonoBehaviour
{
    protected bool isPressed;

    [SerializeField]
    private UIHeroLvPanel uiHero;
    [SerializeField]
    private PlayMakerFSM fsm;
    [SerializeField]
    private Transform trsScaleTarget;

    [SerializeField]
    private GameObject btn10, btn100;

    public bool IsSupportForce {
        get {
            return InputListener.support3DTouch;
        }
    }

    public float CurForce
    {
        get
        {
           return InputListener.FingerForce;
        }
    }

    public float CurSize
    {
        get
        {
            // Maps finger force to 0..1; Lerp clamps, so a force of 1 or less gives 0, 6.55 or
            // more gives 1, and 3.775 gives 0.5.
            return Mathf.Lerp(0, 1, (CurForce - 1) / 5.55f);
        }
    }

    void Start ()
    {

    }

    public void OnPointerUp()
    {
        isPressed = false;
        fsm.enabled = false;
        trsScaleTarget.localScale = Vector3.one;
        // The extra buttons are kept while the panel is showing them, since its own timer hides
        // them.
        if (!uiHero.isShowLvUp)
        {
            btn10.SetActive(false);
            btn100.SetActive(false);
        }
    }

    public void OnPointerDown()
    {
        isPressed = true;
        // Cleared on each press, so one force press blocks only its own click.
        tapEngineTip = false;
        if (!uiHero.isShowLvUp)
        {
            fsm.enabled = true;
        }
    }

    bool tapEngineTip;
    public void OnClick()
    {
        if (!tapEngineTip)
        {
            uiHero.Upgrade();
        } else
        {
            Debug.Log("tap engine ");
        }
    }

    void Update ()
    {
        if (isPressed && InputListener.IsTriggerForceTouch)
        {
            uiHero.ShowUpgradeBtnByForceTouch();
            if (!tapEngineTip)
            {
                tapEngineTip = true;
                TapticManager.Impact(ImpactFeedback.Light);
            }
        }
    }
}
