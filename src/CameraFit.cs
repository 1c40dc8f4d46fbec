using UnityEngine;

/// <summary>
/// Fits the orthographic camera to the screen: the design width stays in view, so a narrower screen
/// sees more height and a wider one keeps the design height.
/// </summary>
public class CameraFit : MonoBehaviour
{
	[SerializeField]
	float designSize = 6.67f;
	[SerializeField]
	Vector2 designScreen = new Vector2(750, 1334);

	public void Init()
	{
		float designAspect = designScreen.x / designScreen.y;
		float aspect = (float)Screen.width / Screen.height;
		GetComponent<Camera>().orthographicSize = aspect < designAspect ? designSize * designAspect / aspect : designSize;
	}
}
