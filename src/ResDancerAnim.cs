/*
 * Keeps a singleton that survives scene loads. It holds named clip groups, fixed clips, and random
 * picks for floor and idle animations.
 */
using UnityEngine;
using ZenveRix;
using System.Collections.Generic;
[System.Serializable]
	public class AnimsForMeasure{
	public string name;
	public List<AnimationClip> clips = new List<AnimationClip>();

}
public class ResDancerAnim : ResourcesInstance<ResDancerAnim> {

	public AnimationClip animBase;
	public AnimationClip animIdleByOnePer;
	public AnimationClip animNpcMove;
	[SerializeField]
	private AnimationClip[] mAnimsNpcIdle;
	public AnimationClip animNpcWtf;
	public AnimationClip animNpcSleep;
	public AnimationClip animNpcTalk;

	public AnimationClip animRoleWin;
	public AnimationClip animRoleLose;
	public AnimationClip animDancerHead;
	public AnimationClip animDancerJump;
	public List<AnimsForMeasure> listRes = new List<AnimsForMeasure>();
	public List<AnimationClip> floorAnims = new List<AnimationClip>();
	public void KMDebug()
	{
		Debug.Log (" ---------KMDebug----------", gameObject);
	}

	public void KMEditor()
	{
		Debug.Log (" ---------KMEditor----------", gameObject);
	}


	protected override void OnInit()
	{
		MonoBehaviour.DontDestroyOnLoad (gameObject);
	}


	/// <summary>
	/// Linear search, so with duplicate names the earlier group wins. A miss logs an error and
	/// returns null, which callers must check.
	/// </summary>
	public AnimsForMeasure GetAnims(string name){
		for (int i = 0; i < listRes.Count; i++) {
			if (listRes [i].name == name) {
				return listRes [i];
			}
		}
		Debug.LogError ("the AnimsForMeasure is null " + name);
		return null;
	}


	/// <summary>
	/// The integer Random.Range excludes its upper bound, so the index runs from 0 to Count-1. An
	/// empty list throws on indexing.
	/// </summary>
	public AnimationClip GetRangeFloor()
	{
		return floorAnims [Random.Range (0, floorAnims.Count)];
	}

	/// <summary>
	/// Each read draws again, so two reads in a row can return different clips.
	/// </summary>
	public AnimationClip animNpcIdle{

		get{
			return mAnimsNpcIdle [Random.Range (0, mAnimsNpcIdle.Length)];
		}
	}
}
