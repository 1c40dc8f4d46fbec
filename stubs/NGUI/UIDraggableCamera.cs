// Stand-in for NGUI's UIDraggableCamera (as adapted by the game): drags its transform while pressed.
using UnityEngine;

/// <summary>
/// Moves its transform against the pointer delta between Press(true) and Press(false); isMoving is true once a
/// pressed drag has moved it.
/// </summary>
public class UIDraggableCamera : MonoBehaviour
{
	public static UIDraggableCamera instance { get; private set; }

	/// <summary>
	/// World units moved per pixel of drag.
	/// </summary>
	public Vector2 scale = Vector2.one;

	public bool isMoving { get; private set; }

	bool isPressed;

	void Awake()
	{
		instance = this;
	}

	void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}

	public void Press(bool isPressed)
	{
		this.isPressed = isPressed;
		isMoving = false;
	}

	public void Drag(Vector2 delta)
	{
		if (!isPressed)
		{
			return;
		}
		transform.position -= new Vector3(delta.x * scale.x, delta.y * scale.y, 0f);
		isMoving = true;
	}
}
