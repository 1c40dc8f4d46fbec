/*
 * Wraps a sprite color button so a plain tap upgrades the floor once, while a force touch during
 * the same press opens the floor's extra upgrade buttons instead. OnPointerDown resets the
 * force-touch flag and starts the PlayMaker FSM, Update watches for the force trigger while
 * pressed, OnPointerUp stops the FSM and tidies up, and OnPointerClick upgrades only if no force
 * touch fired during that press.
 */
using UnityEngine;

public class FUpgrade_SprBtnCol : SpriteButtonColor
{
    [SerializeField]
    FloorView_Normal curFloor;
    [SerializeField]
    PlayMakerFSM fsm;
    [SerializeField]
    Transform trsScaleTarget;

    [SerializeField]
    GameObject btn10;
    [SerializeField]
    GameObject btn100;

    public bool IsSupportForce
    {
        get
        {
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
            // Lerp clamps its factor, so a force of 1 or below gives 0, 6.55 or above gives 1, and
            // 3.775 gives 0.5.
            return Mathf.Lerp(0, 1, (CurForce - 1) / (6.55f - 1));
        }
    }
    private bool tapEngineTip;
    // Update is called once per frame
    void Update()
    {
        if (isPressed)
        {
            if (InputListener.IsTriggerForceTouch)
            {
                curFloor.ShowUpgradeBtnByForceTouch();
                // The flag makes the haptic pulse fire once per press and later stops
                // OnPointerClick from also upgrading.
                if(!tapEngineTip)
                {
                    tapEngineTip = true;
                    TapticPlugin.TapticManager.Impact(TapticPlugin.ImpactFeedback.Light);
                }
            }
        }
    }
    

    public override void OnPointerDown()
    {
        base.OnPointerDown();

        tapEngineTip = false;

        if (!curFloor.isShowLvUp)
        {
            fsm.enabled = true;
        }
    }

    public override void OnPointerUp()
    {
        base.OnPointerUp();

        fsm.enabled = false;

        // Restores unit scale whatever the press changed, so the next press starts from the normal
        // size.
        trsScaleTarget.localScale = Vector3.one;

        if (!curFloor.isShowLvUp)
        {
            btn10.SetActive(false);
            btn100.SetActive(false);
        }
        
    }

    public void OnPointerClick()
    {
        if (!tapEngineTip)
        {
            curFloor.BtnUpgrade();            
        }
        
    }
}
