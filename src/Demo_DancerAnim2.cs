/*
 * Steps a role through groups of four clips, one group per action key, moving one clip per rhythm
 * event. OnPlay loads the key list from PVPData when music starts and returns to the first group.
 * The curClipIndex setter wraps past the fourth clip to the next key and reloads that group from
 * ResDancerAnim. A player reacts to tip, QTE and hit events, while any other role follows every
 * tip event.
 */
using UnityEngine;
using System.Collections.Generic;
using ZenveRix;
	public class Demo_DancerAnim2 : MonoBehaviour {

	[SerializeField]
	private bool isPlayer = true;

	[SerializeField]
	private Anim_RoleCtrl anim;


	[SerializeField]
	[ZenveRix.DisableEdit]
	private AnimationClip curClip;

	[SerializeField]
	[ZenveRix.DisableEdit]
	private List<string> animKeys = new List<string> ();

	[SerializeField]
	[ZenveRix.DisableEdit]
	private int curKeyIndex = 0;


	/// <summary>
	/// Setting the index also sets curClip, so curAFM must hold a clip at that index. Example with
	/// three keys: index 3 incremented to 4 becomes 0, curKeyIndex goes from 2 to 0, that key's
	/// group is loaded, and its clip 0 is chosen.
	/// </summary>
	int curClipIndex{
		get{
			return mCurClipIndex;
		}
		set{
			mCurClipIndex = value;
			if (mCurClipIndex >= 4) {
				mCurClipIndex = 0;
				curKeyIndex++;
				if (curKeyIndex >= animKeys.Count) {
					curKeyIndex = 0;
				}

				curAFM = ResDancerAnim.instance.GetAnims (animKeys [curKeyIndex]);
			}
			curClip = curAFM.clips [mCurClipIndex];
		}
	}
	/// <summary>
	/// Draws again until the random index differs from removeId.
	/// </summary>
	int GetRandomKey(int removeId)
	{
		int i = Random.Range (0, animKeys.Count);
		if (i == removeId) {
			return GetRandomKey (removeId);
		}
		return i;
	}

	[SerializeField]
	private AnimsForMeasure curAFM;

	[SerializeField]
	[ZenveRix.DisableEdit]
	private int mCurClipIndex = 0;
		void Start () 
		{
		RhythmMusic.eventOnPlay += OnPlay;

		if (anim == null) {
			anim = GetComponent<Anim_RoleCtrl> ();
		}

		if (isPlayer) {
			RhythmFlowCtrl.eventOnTip += OnTip;
			RhythmFlowCtrl.eventOnQteTip += OnQteTip;

			ComboManager.eventOnHit += OnHit;
		} else {
			RhythmFlowCtrl.eventOnAllTipEvent += this.OnEnemyPlay;
		}

		}

		void OnDestroy ()
		{
		RhythmMusic.eventOnPlay -= OnPlay;
		RhythmFlowCtrl.eventOnTip -= OnTip;
		RhythmFlowCtrl.eventOnQteTip -= OnQteTip;
		ComboManager.eventOnHit -= OnHit;
		RhythmFlowCtrl.eventOnAllTipEvent -= this.OnEnemyPlay;
		}

		void OnEnemyPlay(int index)
		{
		Play ();
		}

		void OnQteTip(Section_HitQte qte, int curBeatIndex)
		{
		// Only beat offsets 0, 1 and 2 from the section's startBeat trigger a move.
		if (curBeatIndex - qte.startBeat < 3) {
			Play ();
		}
		}

		void OnHit(ComboType tp)
		{
			// On a miss the clip index still advances but nothing plays, so the next move skips
			// one clip.
			if (tp == ComboType.Miss) {

			curClipIndex++;
			} else {
			Play ();
			}
		}

		void OnTip(Section_4Rhythm sec, int index)
		{
		Play ();
		}

	void OnPlay(RhythmMusic music)
	{
		animKeys = ZenveRix.LocalString<PVPData, ED_PvpData>.instance.GetAcions ();
		curKeyIndex = 0;
		curAFM = ResDancerAnim.instance.GetAnims (animKeys[curKeyIndex]);
		curClipIndex = 0;
	}

		/// <summary>
		/// Advances before playing, so the first move after OnPlay is clip 1 of the group, not clip
		/// 0.
		/// </summary>
		void Play()
		{
		curClipIndex++;
		Play (curClip);
		}

		void Play(AnimationClip clip)
		{
		if (anim) {
			anim.Play (clip, WrapMode.Default, 1);
		}

		}

		/// <summary>
		/// Plays the clips of the group named testName in order, wrapping to the first at the end.
		/// It logs when the group or a clip is missing. Update runs it once each time isPlaing is
		/// set.
		/// </summary>
		public void KMDebug()
		{
		AnimsForMeasure afm = ResDancerAnim.instance.GetAnims (testName);
		if (afm != null) {
			if (curTestIndex >= afm.clips.Count) {
				curTestIndex = 0;
			}
			Play (afm.clips [curTestIndex]);
			if (afm.clips [curTestIndex] == null) {
				Debug.Log ("动作为空" + curTestIndex);
			}
			curTestIndex++;
		} else {
			Debug.Log ("播放序列为空" + testName);
		}
			}
	public string testName = string.Empty;
	int curTestIndex = 0;
	public bool isPlaing = false;
	void Update () 
	{
		if (isPlaing) {
			isPlaing = false;
			KMDebug ();
		}
	}

	public void KMEditor()
	{
		Debug.Log (" ---------KMEditor----------", gameObject);
	}
}
