using UnityEngine.UI;
using UnityEngine;

/// <summary>
/// Keeps the attached camera's viewport rect in line with the uvRect of a RawImage.
/// </summary>
[ExecuteInEditMode]
public class UIViewport2 : MonoBehaviour
{
    public RawImage img;

    Camera mCam;

    void Start()
    {
        if (mCam == null)
            mCam = GetComponent<Camera>();
    }

    void LateUpdate()
    {
        if (img && mCam)
        {
            // The image's uvRect is used directly as the camera's normalised viewport rect.
            Rect rect = img.uvRect;
            if (rect != mCam.rect) mCam.rect = rect;
        }
    }

    #region 测试
    public void KMDebug()
    {
        Debug.Log(" ---------KMDebug----------", gameObject);
    }
    public void KMEditor()
    {
        Debug.Log(" ---------KMEditor----------", gameObject);
    }
    #endregion
}
