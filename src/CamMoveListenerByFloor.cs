/*
 * Adds force-touch handling to the camera listener. While a press is held, the first force touch
 * plays a light haptic pulse and opens the floor detail view, at most once per press. Press
 * handlers repeat the base behaviour and also track the press state; drag handlers simply defer to
 * the base.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class CamMoveListenerByFloor : CamMoveListener
{
    [SerializeField]
    FloorView_Normal floorView_Normal;
    /// <summary>
    /// True between press down and press up; Update checks it each frame for a force touch.
    /// </summary>
    bool isPressed = false;
    /// <summary>
    /// Latch that stops the detail view from opening again during the same press; cleared on press
    /// up.
    /// </summary>
    bool isShowFloor = false;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (isPressed)
        {
            // Only the first frame with force touch and isShowFloor still false plays the haptic
            // pulse and opens the detail view.
            if (InputListener.IsTriggerForceTouch)
            {
                if (isShowFloor == false)
                {
                    TapticPlugin.TapticManager.Impact(TapticPlugin.ImpactFeedback.Light);
                    isShowFloor = true;
                    floorView_Normal.BtnOpenDetail();
                }
            }
        }
    }
    public override void OnPressDown(BaseEventData bed)
    {
        if (isDancerFlow)
        {
            return;
        }

        if (dragCam)
        {
            dragCam.Press(true);
        }

        InputListener.instance.OnPressDownCam();
        isPressed = true;
    }
    public override void OnPressUp(BaseEventData bed)
    {
        if (isDancerFlow)
        {
            return;
        }

        if (dragCam)
        {
            dragCam.Press(false);
        }

        InputListener.instance.OnPressUpCam();
        isPressed = false;
        isShowFloor = false;
    }

    public override void OnDragBegin(BaseEventData bed)
    {
        base.OnDragBegin(bed);
    }

    public override void OnDrag(BaseEventData bed)
    {
        base.OnDrag(bed);
    }
}
