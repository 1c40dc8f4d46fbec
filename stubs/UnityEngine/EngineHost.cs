// Host side of the engine stand-in: the frame loop, lifecycle messages, scenes, destruction, coroutines and invokes.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	/// <summary>Drives the simulated engine: the start and the tests call it; game code never does.</summary>
	public static class EngineHost
	{
		public const float Step = 1f / 30f;

		/// <summary>Number of errors and exceptions logged since start (or the last Reset).</summary>
		public static int errorCount;
		/// <summary>Set once the application quit (Application.Quit or EngineHost.Quit).</summary>
		public static bool hasQuit { get; private set; }
		/// <summary>Name of the scene built last.</summary>
		public static string currentScene { get; private set; }

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static int loadingAsset;
		static bool building, inFrame, tapPending, releasePending;
		static List<Component> pending;
		static string pendingScene;
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly List<(Object obj, double at)> destroyQueue = new List<(Object, double)>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
		static readonly List<InvokeCall> invokes = new List<InvokeCall>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static readonly MainLoop mainLoop = new MainLoop();

		class InvokeCall
		{
			public MonoBehaviour owner;
			public string method;
			public double at;
			public float repeat;
		}

		/// <summary>Registers what a scene holds: build creates its GameObjects and components.</summary>
		public static void RegisterScene(string name, Action build) => scenes[name] = build;

		/// <summary>
		/// Runs the host's loop on this thread as a task of the main loop's scheduler: a continuation attached there to
		/// a task (ContinueWith takes the current scheduler) waits for the start of the next frame and runs on this thread.
		/// </summary>
		public static void RunOnMainLoop(Action loop)
		{
			mainLoop.thread = Thread.CurrentThread;
			var task = new Task(loop);
			task.RunSynchronously(mainLoop);
			task.GetAwaiter().GetResult();
		}

		/// <summary>Queues the tasks given to it; each frame runs them first, and those they queue in turn.</summary>
		sealed class MainLoop : TaskScheduler
		{
			internal Thread thread;
			readonly ConcurrentQueue<Task> queued = new ConcurrentQueue<Task>();

			protected override void QueueTask(Task task) => queued.Enqueue(task);
			protected override bool TryExecuteTaskInline(Task task, bool wasQueued) => Thread.CurrentThread == thread && TryExecuteTask(task);
			protected override IEnumerable<Task> GetScheduledTasks() => queued.ToArray();

			internal void RunQueued()
			{
				while (queued.TryDequeue(out Task task)) TryExecuteTask(task);
			}
		}

		/// <summary>Runs one frame: Start, Update, invokes, coroutines, LateUpdate, end of frame.</summary>
		public static void Frame()
		{
			inFrame = true;
			mainLoop.RunQueued();
			Time.Advance();
			Input.tapNow = tapPending;
			bool release = releasePending;
			tapPending = releasePending = false;
			List<Component> live = Live();
			foreach (Component c in live)
				if (Runs(c) && !c.started)
				{
					c.started = true;
					Call(c, "Start");
				}
			if (Input.tapNow || release) EventSystems.EventTrigger.Press(Input.tapNow, release);
			foreach (Component c in live) if (c.started && Runs(c)) Call(c, "Update");
			foreach (InvokeCall i in invokes.ToArray())
			{
				if (Time.timeD < i.at - 1e-6 || !invokes.Contains(i)) continue;
				if (i.repeat >= 0) i.at += Math.Max(i.repeat, Step);
				else invokes.Remove(i);
				if (!Call(i.owner, i.method)) Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
			}
			foreach (Coroutine co in coroutines.ToArray()) if (co.Due) co.Step();
			foreach (Component c in live) if (c.started && Runs(c)) Call(c, "LateUpdate");
			foreach (Coroutine co in coroutines.ToArray()) if (co.endOfFrame && !co.done) co.Step();
			EndOfFrame();
			inFrame = false;
		}

		public static void RunFrames(int n)
		{
			for (int i = 0; i < n; i++) Frame();
		}

		/// <summary>Runs frames covering s seconds of unscaled time.</summary>
		public static void RunSeconds(float s) => RunFrames((int)Math.Ceiling(s / Step - 1e-4));

		/// <summary>Input.GetMouseButtonDown(0) is true during the next frame, and the screen is pressed and released in it.</summary>
		public static void Tap() => tapPending = releasePending = true;

		/// <summary>A press on the screen held for s seconds: down in the next frame, frames run, released in the frame after.</summary>
		public static void Hold(float s)
		{
			tapPending = true;
			RunSeconds(s);
			releasePending = true;
		}

		/// <summary>Whether the event has a listener that calls that method on that target: the start's look at a button's wiring.</summary>
		public static bool Calls(Events.UnityEventBase e, object target, string method) =>
			e.listeners.Exists(d => d.Target == target && d.Method.Name == method);

		/// <summary>OnApplicationPause(paused) to every active component.</summary>
		public static void Pause(bool paused)
		{
			foreach (Component c in Live()) if (c.awoken && !c.destroyed && c.go.activeInHierarchy) Call(c, "OnApplicationPause", paused);
		}

		/// <summary>The app in the background for s seconds: paused, real time passing with no frame, then resumed.</summary>
		public static void Background(float s)
		{
			Pause(true);
			Time.backgroundD += s;
			Pause(false);
		}

		/// <summary>OnApplicationQuit to every active component, then PlayerPrefs.Save().</summary>
		public static void Quit()
		{
			foreach (Component c in Live()) if (c.awoken && !c.destroyed && c.go.activeInHierarchy) Call(c, "OnApplicationQuit");
			PlayerPrefs.Save();
			hasQuit = true;
		}

		/// <summary>Destroys every object, clears time, input, errors, loaded resources and the in-memory PlayerPrefs.</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray()) if (!go.destroyed && go.transform.parent == null) DestroyNow(go);
			objects.Clear();
			destroyQueue.Clear();
			coroutines.Clear();
			invokes.Clear();
			loads.Clear();
			pendingScene = currentScene = null;
			building = inFrame = tapPending = releasePending = Input.tapNow = hasQuit = false;
			Time.Reset();
			Resources.Clear();
			PlayerPrefs.Unload();
			errorCount = 0;
		}

		/// <summary>Live components of that type on scene objects (inactive ones included), oldest first.</summary>
		public static List<Component> FindObjects(Type t)
		{
			var list = new List<Component>();
			foreach (GameObject go in objects)
				if (!go.destroyed)
					foreach (Component c in go.components) if (!c.destroyed && t.IsInstanceOfType(c)) list.Add(c);
			return list;
		}

		static List<Component> Live()
		{
			var list = new List<Component>();
			foreach (GameObject go in objects) if (!go.destroyed && go.activeInHierarchy) list.AddRange(go.components);
			return list;
		}

		static bool Runs(Component c) => !c.destroyed && c.awoken && (!(c is Behaviour b) || b.enabledValue) && c.go.activeInHierarchy;

		// ---- messages ----

		static MethodInfo Find(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (mi.Name == name && !mi.IsGenericMethodDefinition && mi.GetParameters().Length <= 1 && (m == null || mi.GetParameters().Length == 0)) m = mi;
			return methods[(type, name)] = m;
		}

		/// <summary>Calls the named method if the component has one; exceptions are logged. An IEnumerator result runs as a coroutine.</summary>
		internal static bool Call(Component c, string name, object arg = null)
		{
			MethodInfo m = Find(c.GetType(), name);
			if (m == null) return false;
			try
			{
				object r = m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg });
				if (r is IEnumerator e && c is MonoBehaviour mb) StartCoroutine(mb, e);
			}
			catch (Exception e) { Debug.LogException(e is TargetInvocationException t ? t.InnerException : e); }
			return true;
		}

		// ---- lifecycle ----

		/// <summary>A component was added: Awake/OnEnable now, or at the end of the scene build.</summary>
		internal static void Added(Component c)
		{
			if (c.go.isAsset) return;
			if (building) pending.Add(c);
			else if (c.go.activeInHierarchy) Awaken(c);
		}

		/// <summary>Awake once, then OnEnable if enabled and active.</summary>
		internal static void Awaken(Component c)
		{
			if (c.destroyed || c.go.isAsset || (building && !c.awoken)) return;
			if (!c.awoken)
			{
				c.awoken = true;
				Call(c, "Awake");
			}
			if (!c.enableCalled && !c.destroyed && (!(c is Behaviour b) || b.enabledValue) && c.go.activeInHierarchy)
			{
				c.enableCalled = true;
				Call(c, "OnEnable");
			}
		}

		internal static void Disable(Component c)
		{
			if (!c.enableCalled) return;
			c.enableCalled = false;
			Call(c, "OnDisable");
		}

		/// <summary>The object's activeInHierarchy changed: wake or disable it and its active children.</summary>
		internal static void ActivationChanged(GameObject go, bool on)
		{
			if (go.isAsset || go.activeInHierarchy != on) return;
			foreach (Component c in go.components.ToArray())
			{
				if (building && !c.awoken) continue;
				if (on) Awaken(c);
				else
				{
					Disable(c);
					if (c is MonoBehaviour mb) StopCoroutines(mb, null);
				}
			}
			foreach (Transform t in go.transform.children.ToArray()) if (t.gameObject.activeSelf) ActivationChanged(t.gameObject, on);
		}

		/// <summary>A copied tree is complete: wake its active parts (or defer during a scene build).</summary>
		internal static void Started(GameObject root)
		{
			if (building) pending.AddRange(root.GetComponentsInChildren<Component>(true));
			else if (root.activeInHierarchy) ActivationChanged(root, true);
		}

		// ---- destruction ----

		internal static void ScheduleDestroy(Object obj, float t) => destroyQueue.Add((obj, t > 0 ? Time.timeD + t : 0));

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			if (obj is GameObject go)
			{
				DestroyTree(go);
				go.transform.Attach(null);
			}
			else if (obj is Transform) Debug.LogError("Can't destroy Transform component of '" + obj.name + "'.");
			else if (obj is Component c)
			{
				Disable(c);
				Finish(c);
				c.go.components.Remove(c);
			}
			else obj.destroyed = true;
		}

		static void DestroyTree(GameObject go)
		{
			foreach (Component c in go.components.ToArray()) Disable(c);
			foreach (Transform t in go.transform.children.ToArray()) DestroyTree(t.gameObject);
			foreach (Component c in go.components.ToArray()) Finish(c);
			go.destroyed = true;
		}

		static void Finish(Component c)
		{
			if (c is MonoBehaviour mb)
			{
				StopCoroutines(mb, null);
				CancelInvoke(mb, null);
			}
			if (c.awoken) Call(c, "OnDestroy");
			c.destroyed = true;
		}

		static void EndOfFrame()
		{
			foreach (var d in destroyQueue.ToArray())
				if (d.at <= Time.timeD + 1e-6)
				{
					destroyQueue.Remove(d);
					DestroyNow(d.obj);
				}
			objects.RemoveAll(g => g.destroyed);
			coroutines.RemoveAll(c => c.done);
			foreach (AsyncOperation op in loads.ToArray())
			{
				op.progress = Math.Min(0.9f, ++op.frames * 0.45f);
				if (op.frames < 2 || !op.allowSceneActivation) continue;
				loads.Remove(op);
				LoadNow(op.scene);
				op.progress = 1f;
				op.isDone = true;
			}
			if (pendingScene != null)
			{
				string s = pendingScene;
				pendingScene = null;
				LoadNow(s);
			}
		}

		// ---- scenes ----

		internal static void RequestLoad(string name)
		{
			if (inFrame) pendingScene = name;
			else LoadNow(name);
		}

		internal static AsyncOperation LoadAsync(string name)
		{
			var op = new AsyncOperation { scene = name };
			loads.Add(op);
			return op;
		}

		/// <summary>Destroys everything not kept by DontDestroyOnLoad, then builds the scene; Awake/OnEnable after the build.</summary>
		static void LoadNow(string name)
		{
			if (!scenes.TryGetValue(name, out Action build))
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been registered.");
				return;
			}
			foreach (GameObject go in objects.ToArray()) if (!go.destroyed && !go.keepOnLoad && go.transform.parent == null) DestroyNow(go);
			objects.RemoveAll(g => g.destroyed);
			currentScene = name;
			building = true;
			pending = new List<Component>();
			try { build(); }
			catch (Exception e) { Debug.LogException(e); }
			foreach (Component c in pending.ToArray()) Placeholders.Fill(c, 1);
			building = false;
			foreach (Component c in pending) if (c.go.activeInHierarchy) Awaken(c);
			pending = null;
		}

		// ---- coroutines and invokes ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (owner.go.isAsset || !owner.go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var co = new Coroutine(owner, routine);
			coroutines.Add(co);
			co.Step();
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner, IEnumerator routine)
		{
			foreach (Coroutine co in coroutines) if (co.owner == (object)owner && (routine == null || co.routine == routine)) co.Stop();
		}

		internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat) =>
			invokes.Add(new InvokeCall { owner = owner, method = method, at = Time.timeD + time, repeat = repeat });

		internal static void CancelInvoke(MonoBehaviour owner, string method) =>
			invokes.RemoveAll(i => i.owner == (object)owner && (method == null || i.method == method));
	}
}
