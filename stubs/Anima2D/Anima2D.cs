// Stand-in for Anima2D (2D skinned sprites): components that hold what the game sets, nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

namespace Anima2D
{
	/// <summary>A skinned sprite asset; blank here.</summary>
	public class SpriteMesh : ScriptableObject { }

	public class Bone2D : MonoBehaviour { }

	public class SpriteMeshInstance : MonoBehaviour
	{
		public SpriteMesh spriteMesh;
		public Material sharedMaterial;
		public int sortingOrder;
		public List<Bone2D> bones = new List<Bone2D>();
		Renderer mRenderer;

		/// <summary>The renderer on this object, added when there is none.</summary>
		public Renderer cachedRenderer
		{
			get
			{
				if (!mRenderer)
				{
					mRenderer = GetComponent<Renderer>();
				}
				if (!mRenderer)
				{
					mRenderer = gameObject.AddComponent<MeshRenderer>();
				}
				return mRenderer;
			}
		}
	}

	public class SpriteMeshAnimation : MonoBehaviour
	{
		public SpriteMesh[] frames = new SpriteMesh[0];

		public SpriteMeshInstance cachedSpriteMeshInstance
		{
			get { return GetComponent<SpriteMeshInstance>(); }
		}
	}
}
