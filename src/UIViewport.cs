using UnityEngine;
/// <summary>
/// This script will dynamically change the position and scale of the attached camera
/// to match the viewport defined by the two 4-sided polygons.
/// Basically, this allows you to create a UI area within any polygon, for use
/// by the UICamera -- a rotated rectangle or a slanted trapezoid, for example.
/// </summary>

/// <summary>
/// Fits this camera's viewport to the screen area between two markers seen by the source camera.
/// </summary>
[RequireComponent(typeof(Camera)), ExecuteInEditMode]
public class UIViewport : MonoBehaviour
{
    public Camera sourceCamera;
    public Transform topLeft;
    public Transform bottomRight;
    public float fullSize = 1f;

    Camera mCam;

    void Start ()
    {
        mCam = GetComponent<Camera>();

        // Falls back to the main camera when none is assigned.
        if (sourceCamera == null)
            sourceCamera = Camera.main;
    }

    void LateUpdate ()
    {
        if (topLeft != null && bottomRight != null)
        {
            // Only the top-left marker's activity decides whether the camera renders.
            if (topLeft.gameObject.activeInHierarchy)
            {
                // Screen space coordinates
                Vector3 tl = sourceCamera.WorldToScreenPoint(topLeft.position);
                Vector3 br = sourceCamera.WorldToScreenPoint(bottomRight.position);

                // Calculate the new rect
                Rect rect = new Rect(tl.x / Screen.width, br.y / Screen.height,  (br.x - tl.x) / Screen.width,  (tl.y - br.y) / Screen.height);
                // Orthographic size scales with rect height, so at full height the size equals
                // fullSize.
                float size = fullSize * rect.height;

                // Update the camera's rect and orthographic size
                if (rect != mCam.rect) mCam.rect = rect;
                if (mCam.orthographicSize != size) mCam.orthographicSize = size;
                mCam.enabled = true;
            }
            else
            {
                mCam.enabled = false;
            }
        }
    }
}
