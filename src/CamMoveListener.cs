/*
 * Base handler for pointer events on the camera area. Presses go to UIDraggableCamera and
 * InputListener. During a drag, vertical dragging unlocks after 30 pixels of vertical travel from
 * the drag start, and horizontal swipes go to CamMoveByFloor.MoveDelayX at most once per drag.
 * Handlers return at once during a dancer flow, and OnDrag also does so during a long tap.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class CamMoveListener : MonoBehaviour
{
    /// <summary>
    /// Set at drag begin and cleared once MoveDelayX uses a swipe, which limits each drag to one
    /// floor switch.
    /// </summary>
    protected bool isSendSwitch = false;
    [SerializeField]
    protected float startPosY;
    /// <summary>
    /// Latches true once the drag passes the 30-pixel vertical threshold, and is reset on each new
    /// drag.
    /// </summary>
    protected bool canDragY = false;
    protected static UIDraggableCamera dragCam
    {
        get
        {
            return UIDraggableCamera.instance;
        }
    }

    protected static bool isDancerFlow
    {
        get
        {
            return BattleFlow.IsDancerFlow();
        }
    }

    protected static bool isLongTap
    {
        get
        {
            return InputListener.isLongTap;
        }
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    public virtual void OnPressDown(BaseEventData bed)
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
    }
    /// <summary>
    /// Like OnPressDown, but without telling InputListener about the press.
    /// </summary>
    public void OnPressDownDontAttack(BaseEventData bed)
    {
        if (isDancerFlow)
        {
            return;
        }

        if (dragCam)
        {
            dragCam.Press(true);
        }
    }
    public virtual void OnPressUp(BaseEventData bed)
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
    }

    public virtual void OnDragBegin(BaseEventData bed)
    {
        if (isDancerFlow)
        {
            return;
        }

        PointerEventData pointerData = bed as PointerEventData;
        isSendSwitch = true;
        startPosY = pointerData.position.y;

        canDragY = false;
    }

    public virtual void OnDrag(BaseEventData bed)
    {
        if (isDancerFlow || isLongTap)
        {
            return;
        }

        PointerEventData pointerData = bed as PointerEventData;

        if (!canDragY)
        {
            // Example: a start y of 500 and a current y of 465 give len 35, which is over 30, so
            // vertical drag begins.
            float len = startPosY - pointerData.position.y;
            if (Mathf.Abs(len) > 30)
            {
                canDragY = true;
            }
        }

        if (canDragY)
        {
            // Once vertical dragging is active, every drag event sends InputListener a press-up
            // before passing the delta to the draggable camera.
            InputListener.instance.OnPressUpCam();
            if (dragCam)
            {
                dragCam.Drag(pointerData.delta);
            }
        }

        // The horizontal check uses this event's delta alone and runs even while dragging
        // vertically.
        if (isSendSwitch && CamMoveByFloor.instance.MoveDelayX(pointerData.delta))
        {
            isSendSwitch = false;
        }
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
