using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// UI helpers.
/// </summary>
public static class KMUITools
{
	public static void SetText(this Text txt, string value)
	{
		txt.text = value;
	}

	/// <summary>
	/// Greys the button's image when disabled and restores white when enabled.
	/// </summary>
	public static void SetButtonColor(Button btn, bool enable)
	{
		Image img = btn.GetComponent<Image>();
		if (img != null)
		{
			img.color = enable ? Color.white : Color.gray;
		}
	}
}
