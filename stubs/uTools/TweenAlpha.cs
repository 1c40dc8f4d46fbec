// Stand-in for uTools' TweenAlpha: tweens the alpha of the object's CanvasGroup or Graphic.
using UnityEngine;
using UnityEngine.UI;

namespace uTools
{
	/// <summary>
	/// Fades between from and to: a CanvasGroup on the object takes the alpha, otherwise its Graphic's color.
	/// </summary>
	public class TweenAlpha : Tweener
	{
		public float from = 1f;
		public float to = 1f;

		protected override void OnUpdate(float factor, bool isFinished)
		{
			float alpha = from + (to - from) * factor;
			CanvasGroup group = GetComponent<CanvasGroup>();
			if (group != null)
			{
				group.alpha = alpha;
				return;
			}
			Graphic graphic = GetComponent<Graphic>();
			if (graphic != null)
			{
				Color c = graphic.color;
				c.a = alpha;
				graphic.color = c;
			}
		}
	}
}
