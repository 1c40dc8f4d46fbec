// Part of the headless Unity engine stand-in: animation, audio, camera, renderers and other scene components (state only).
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	/// <summary>One clip's playback state inside an Animation.</summary>
	public class AnimationState
	{
		internal float playedAt = -1;
		public string name { get; internal set; }
		public AnimationClip clip { get; internal set; }
		public float length { get { return clip != null ? clip.length : 0; } }
		public float speed { get; set; } = 1;
		public float time { get; set; }
		public float normalizedTime { get { return length > 0 ? time / length : 0; } set { time = value * length; } }
	}

	/// <summary>
	/// Clips by name; a played clip counts as playing for its length in game time (divided by speed),
	/// or until stopped when the wrap mode is Loop. One state plays at a time.
	/// </summary>
	public class Animation : Behaviour
	{
		[SerializeField] List<AnimationClip> clips = new List<AnimationClip>();
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		public AnimationClip clip { get; set; }
		public WrapMode wrapMode { get; set; }

		/// <summary>The state of that name, made from a known clip of that name, or without a clip.</summary>
		public AnimationState this[string name]
		{
			get
			{
				AnimationState s;
				if (states.TryGetValue(name, out s)) return s;
				AnimationClip c = clips.Find(x => x != null && x.name == name);
				if (c == null && clip != null && clip.name == name) c = clip;
				s = new AnimationState { name = name, clip = c };
				states[name] = s;
				return s;
			}
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			clips.Add(clip);
			states[newName] = new AnimationState { name = newName, clip = clip };
		}

		public void RemoveClip(AnimationClip clip)
		{
			clips.RemoveAll(x => x == clip);
			foreach (AnimationState s in new List<AnimationState>(states.Values)) if (s.clip == clip) states.Remove(s.name);
		}

		public AnimationClip GetClip(string name) { return this[name].clip; }

		public bool Play() { return clip != null && Play(clip.name); }

		/// <summary>Starts the named clip (false without one); a clip already playing goes on.</summary>
		public bool Play(string animation)
		{
			AnimationState s = this[animation];
			if (s.clip == null) return false;
			if (s.playedAt >= 0 && isPlaying) return true;
			Stop(s);
			s.playedAt = Time.time;
			return true;
		}

		public void CrossFade(string animation, float fadeLength) { Play(animation); }

		public void Stop() { Stop(null); }

		void Stop(AnimationState except)
		{
			foreach (AnimationState s in states.Values)
			{
				if (s == except || s.playedAt < 0) continue;
				s.playedAt = -1;
				s.time = 0;
			}
		}

		public void Sample() { }

		public bool isPlaying
		{
			get
			{
				foreach (AnimationState s in states.Values)
				{
					if (s.playedAt < 0) continue;
					float pos = s.time + (Time.time - s.playedAt) * s.speed;
					if (wrapMode == WrapMode.Loop || (s.speed >= 0 ? pos < s.length : pos > 0)) return true;
					Stop();
				}
				return false;
			}
		}
	}

	public struct AnimatorStateInfo
	{
		internal string name;
		public float length { get; internal set; }
		public bool IsName(string name) { return this.name == name; }
	}

	/// <summary>Keeps the parameters set on it and the last state played.</summary>
	public class Animator : Behaviour
	{
		readonly Dictionary<string, bool> parameters = new Dictionary<string, bool>();
		string state;

		public RuntimeAnimatorController runtimeAnimatorController { get; set; }
		public float speed { get; set; } = 1;

		public void Play(string stateName) { state = stateName; }
		public void Play(string stateName, int layer, float normalizedTime) { state = stateName; }
		public void StopPlayback() { }
		public void SetBool(string name, bool value) { parameters[name] = value; }
		public bool GetBool(string name) { bool v; return parameters.TryGetValue(name, out v) && v; }
		public void SetTrigger(string name) { parameters[name] = true; }
		public void ResetTrigger(string name) { parameters[name] = false; }
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { name = state }; }
	}

	/// <summary>
	/// Plays no sound; the play position runs with unscaled game time times pitch and playback ends
	/// when it reaches the clip's length. Play after Pause resumes, as in Unity.
	/// </summary>
	public class AudioSource : Behaviour
	{
		AudioClip m_clip;
		float offset;
		float playedAt = -1;
		bool paused;

		public float volume { get; set; } = 1;
		public float pitch { get; set; } = 1;
		public bool loop { get; set; }

		public AudioClip clip
		{
			get { return m_clip; }
			set { if (value != m_clip) Stop(); m_clip = value; }
		}

		public float time { get { return Advance() ? offset + (Time.unscaledTime - playedAt) * pitch : offset; } }
		public bool isPlaying { get { return Advance(); } }

		/// <summary>True while playing; ends playback once the position passes the clip's end.</summary>
		bool Advance()
		{
			if (playedAt < 0) return false;
			if (loop || offset + (Time.unscaledTime - playedAt) * pitch < m_clip.length) return true;
			Stop();
			return false;
		}

		public void Play()
		{
			if (m_clip == null) return;
			if (!paused) offset = 0;
			paused = false;
			playedAt = Time.unscaledTime;
		}

		public void Pause()
		{
			if (!Advance()) return;
			offset = time;
			playedAt = -1;
			paused = true;
		}

		public void Stop()
		{
			offset = 0;
			playedAt = -1;
			paused = false;
		}

		public void PlayOneShot(AudioClip clip, float volumeScale) { }
	}

	public class AudioReverbFilter : Behaviour
	{
		public float dryLevel { get; set; }
	}

	/// <summary>An orthographic camera; screen points map to the world around its position.</summary>
	public class Camera : Behaviour
	{
		public float orthographicSize { get; set; } = 5;
		public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
		public RenderTexture targetTexture { get; set; }

		/// <summary>The first active and enabled camera, or a new one when the scene has none.</summary>
		public static Camera main
		{
			get
			{
				foreach (Camera c in EngineHost.FindObjects(typeof(Camera))) if (c.isActiveAndEnabled) return c;
				return new GameObject("Main Camera").AddComponent<Camera>();
			}
		}

		float UnitsPerPixel { get { return 2 * orthographicSize / Screen.height; } }

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector3 p = transform.position;
			return new Vector3(p.x + (position.x - Screen.width / 2f) * UnitsPerPixel, p.y + (position.y - Screen.height / 2f) * UnitsPerPixel, p.z + position.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 p = transform.position;
			return new Vector3((position.x - p.x) / UnitsPerPixel + Screen.width / 2f, (position.y - p.y) / UnitsPerPixel + Screen.height / 2f, position.z - p.z);
		}
	}

	public class Renderer : Component
	{
		Dictionary<string, object> block;
		Material m_material;

		public bool enabled { get; set; } = true;
		/// <summary>This renderer's own material; a blank one is made when none is set.</summary>
		public Material material { get { return m_material ?? (m_material = new Material()); } set { m_material = value; } }

		public void GetPropertyBlock(MaterialPropertyBlock properties)
		{
			properties.values.Clear();
			if (block != null) foreach (KeyValuePair<string, object> kv in block) properties.values[kv.Key] = kv.Value;
		}

		public void SetPropertyBlock(MaterialPropertyBlock properties) { block = new Dictionary<string, object>(properties.values); }
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
		public Vector2 size { get; set; }
	}

	public class MeshRenderer : Renderer { }

	public class TextMesh : Component
	{
		public string text { get; set; }
		public Color color { get; set; } = Color.white;
	}

	public class Canvas : Behaviour
	{
		public int sortingOrder { get; set; }
	}

	public class CanvasGroup : Behaviour
	{
		public float alpha { get; set; } = 1;
	}

	public class Rigidbody : Component { }

	public class Collision
	{
		public Vector3 relativeVelocity { get; set; }
	}

	public class Collider2D : Behaviour { }

	public struct RaycastHit2D
	{
		public Collider2D collider { get; set; }
		public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
	}

	/// <summary>No 2D colliders exist headless, so rays hit nothing.</summary>
	public static class Physics2D
	{
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) { return default(RaycastHit2D); }
	}

	public static class Gizmos
	{
		public static void DrawWireSphere(Vector3 center, float radius) { }
	}

	public static class Screen
	{
		public static int width { get { return 1080; } }
		public static int height { get { return 1920; } }
	}

	public static class SystemInfo
	{
		public static string deviceModel { get { return "Headless"; } }
	}

	public static class RectTransformUtility
	{
		/// <summary>The screen point on the rectangle's plane, through the camera if one is given.</summary>
		public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
		{
			worldPoint = cam == null ? new Vector3(screenPoint.x, screenPoint.y, 0) : cam.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, 0));
			worldPoint.z = rect.position.z;
			return true;
		}
	}

	/// <summary>A download request that never touches the network: done at once, with no data.</summary>
	public class WWW
	{
		public WWW(string url) { Debug.Log("WWW (offline, nothing fetched): " + url); }

		public bool isDone { get { return true; } }
		public string text { get { return ""; } }
		public Texture2D texture { get { return null; } }
	}
}
