// Stand-in for uTools' TweenScale: tweens the local scale from one vector to another.
using UnityEngine;

namespace uTools
{
	/// <summary>
	/// Scales between from and to; with disableParentWhenReverse a finished reverse deactivates the parent object.
	/// </summary>
	public class TweenScale : Tweener
	{
		public Vector3 from = Vector3.one;
		public Vector3 to = Vector3.one;
		public bool disableParentWhenReverse;

		protected override void OnUpdate(float factor, bool isFinished)
		{
			transform.localScale = from + (to - from) * factor;
			if (isFinished && !isForward && disableParentWhenReverse && transform.parent != null)
			{
				transform.parent.gameObject.SetActive(false);
			}
		}
	}
}
