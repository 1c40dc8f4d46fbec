/*
 * Shows one log message in a UI Text, coloured by severity, with stack traces for warnings and
 * errors, then sizes its layout element to fit.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class LogTxt : MonoBehaviour {

	[SerializeField]
	private Text log;

	[SerializeField]
	private LayoutElement layout;

	[SerializeField]
	private Text logH;

	public void SetText( string condition, string stackTrace, LogType type) {
		if (log) {
			switch (type) {
			case LogType.Assert:
			case LogType.Error:
			case LogType.Exception:
				log.color = Color.red;
				log.text = string.Format ("{0}\n{1}", condition, stackTrace);
				break;
			case LogType.Warning:
				log.color = Color.yellow;
				log.text = string.Format ("{0}\n{1}", condition, stackTrace);
				break;
			default:
				log.color = Color.white;
				log.text = condition;
				break;
			}
			// Deferred rather than called directly so preferredHeight is read after the new text
			// has been applied.
			Invoke ("SetLayoutHeight", 0f);
		}
	}

	void SetLayoutHeight() {
		if (layout) {
            logH.text = log.preferredHeight + string.Empty;
			layout.minHeight = log.preferredHeight;
		}
	}
}
