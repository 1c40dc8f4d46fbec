using UnityEngine;

/// <summary>
/// Forwards press and drag events to a draggable camera.
/// </summary>

[ExecuteInEditMode]
[AddComponentMenu("NGUI/Interaction/Drag Camera")]
public class UIDragCamera : MonoBehaviour
{
	/// <summary>
	/// Draggable camera controlled by this drag script.
	/// </summary>

	public UIDraggableCamera draggableCamera;

	/// <summary>
	/// If no camera is assigned in the inspector, use the nearest UIDraggableCamera among the
	/// parents.
	/// </summary>
	void Awake () { if (draggableCamera == null) draggableCamera = NGUITools.FindInParents<UIDraggableCamera>(gameObject); }

	/// <summary>
	/// Parameterless wrappers so press and release can be bound from UI event callbacks.
	/// </summary>
	public void PressDown () { OnPress(true); }
	public void PressUp () { OnPress(false); }
	
	/// <summary>
	/// Forward the press event to the draggable component.
	/// </summary>

	void OnPress (bool isPressed)
	{
		if (enabled && NGUITools.GetActive(gameObject) && draggableCamera != null)
		{
			draggableCamera.Press(isPressed);
		}
	}

	/// <summary>
	/// Accepts the generic event data so it can be bound from the event system, and forwards only
	/// the pointer delta.
	/// </summary>
	public void OnDrag (UnityEngine.EventSystems.BaseEventData bed)
	{
		UnityEngine.EventSystems.PointerEventData ped = bed as UnityEngine.EventSystems.PointerEventData;
        OnDrag(ped.delta);
    }

    /// <summary>
    /// Forward the drag event to the draggable component.
    /// </summary>

    private void OnDrag(Vector2 delta)
    {
        if (enabled && NGUITools.GetActive(gameObject) && draggableCamera != null)
        {
            draggableCamera.Drag(delta);
        }
    }
}
