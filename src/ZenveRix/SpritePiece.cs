using UnityEngine;

namespace ZenveRix
{
	/// <summary>
	/// Marks a sprite's top and bottom edge (offsets from this transform) so pieces can be stacked.
	/// </summary>
	public class SpritePiece : MonoBehaviour
	{
		public enum JointPos
		{
			Top,
			Buttom
		}

		public Vector3 topOffset;
		public Vector3 buttomOffset;

		public Vector3 topPos
		{
			get { return transform.position + topOffset; }
		}

		public Vector3 buttomPos
		{
			get { return transform.position + buttomOffset; }
		}

		/// <summary>
		/// Top moves this piece so its bottom sits on the target's top; Buttom so its top sits under the
		/// target's bottom. The depth is kept.
		/// </summary>
		public void Joint(SpritePiece target, JointPos pos)
		{
			Vector3 move = pos == JointPos.Top ? target.topPos - buttomPos : target.buttomPos - topPos;
			move.z = 0;
			transform.position += move;
		}
	}
}
