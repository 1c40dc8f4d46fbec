/*
 * Keeps a singleton that survives scene loads and maps numeric body ids to sets of Anima2D sprite
 * meshes, split into male and female lists. GetBody searches the male list first, so an id found
 * in both lists returns the male entry, and an id found in neither returns null.
 */
using UnityEngine;
using ZenveRix;
using Anima2D;
public class ResDancerSprite : ResourcesInstance<ResDancerSprite> 
{

	public Anim_FloorRole roleForFloor;
	void Start () 
	{
	
	}
	/// <summary>
	/// sprs is a fixed-order array read by the named properties at positions 0 to 10. Every
	/// accessor works only when the array has at least eleven entries, and a shorter array throws
	/// on the missing positions.
	/// </summary>
	[System.Serializable]
	public class RoleSprite{

		public string desc;

		public int id;
		public SpriteMesh[] sprs;

		public SpriteMesh sprBodyBackward{
			get{ 
				return sprs [0];
			}
		}

		public SpriteMesh sprBodyForward{
			get{ 
				return sprs [1];
			}
		}
		public SpriteMesh sprBodyFace{
			get{ 
				return sprs [2];
			}
		}

		public SpriteMesh sprBodyHeadBackward{
			get{ 
				return sprs [3];
			}
		}
		public SpriteMesh sprBodyHeadFordward{
			get{ 
				return sprs [4];
			}
		}

		public SpriteMesh sprLeftArm{
			get{ 
				return sprs [5];
			}
		}
		public SpriteMesh sprLeftLeg02{
			get{ 
				return sprs [6];
			}
		}
		public SpriteMesh sprLeftLeg01{
			get{ 
				return sprs [7];
			}
		}
		public SpriteMesh sprRightArm{
			get{ 
				return sprs [8];
			}
		}
		public SpriteMesh sprRightLeg02{
			get{ 
				return sprs [9];
			}
		}
		public SpriteMesh sprRightLeg01{
			get{ 
				return sprs[10];
			}
		}

		/// <summary>
		/// Holds one GameObject per body, kept apart from the mesh array.
		/// </summary>
		public GameObject goHead;
	}
	public RoleSprite[] maleBodies;

	public RoleSprite[] femaleBodies;

	protected override void OnInit()
	{
		MonoBehaviour.DontDestroyOnLoad (gameObject);
	}

	/// <summary>
	/// Returns the first body whose id matches, or null when no body matches.
	/// </summary>
	public RoleSprite GetMaleBody(int resId)
	{
		for (int i = 0; i < maleBodies.Length; i++) {
			if (maleBodies[i].id == resId) {
				return maleBodies [i];
			}
		}
		return null;
	}

	/// <summary>
	/// Same search as GetMaleBody, run over femaleBodies.
	/// </summary>
	public RoleSprite GetFemaleBody(int resid)
	{
		for (int i = 0; i < femaleBodies.Length; i++) {
			if (femaleBodies[i].id == resid) {
				return femaleBodies [i];
			}
		}
		return null;
	}

	public RoleSprite GetBody(int id)
	{
		RoleSprite rs = GetMaleBody (id);
		if (rs == null) {
			rs = GetFemaleBody (id);
		}
		return rs;
	}

    public void KMDebug()
    {
        Debug.Log(" ---------KMDebug----------", gameObject);
    }

    public void KMEditor()
    {
        Debug.Log(" ---------KMEditor----------", gameObject);
    }
}
