using System.Collections;
using UnityEngine;

/// <summary>
/// Camera effects on the main camera.
/// </summary>
public class CameraCtrl : MonoBehaviour
{
	const float ShakeTime = 0.3f;
	const float ShakeRange = 0.1f;

	Vector3 offset;

	/// <summary>
	/// Shakes the main camera for a moment; the name says what shook it. Camera moves made meanwhile
	/// are kept, as only the shake's own offset is added and taken back.
	/// </summary>
	public static void Shake(string name)
	{
		GameObject cam = Camera.main.gameObject;
		CameraCtrl ctrl = cam.GetComponent<CameraCtrl>();
		if (ctrl == null)
		{
			ctrl = cam.AddComponent<CameraCtrl>();
		}
		ctrl.StopAllCoroutines();
		ctrl.StartCoroutine(ctrl.Shaking());
	}

	IEnumerator Shaking()
	{
		for (float t = 0; t < ShakeTime; t += Time.deltaTime)
		{
			Vector3 next = new Vector3(Random.Range(-ShakeRange, ShakeRange), Random.Range(-ShakeRange, ShakeRange), 0);
			transform.position += next - offset;
			offset = next;
			yield return null;
		}
		transform.position -= offset;
		offset = Vector3.zero;
	}
}
