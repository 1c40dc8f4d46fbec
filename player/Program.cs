using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Plays the Unity player's part: loads the first scene, runs frames, and takes typed commands
/// (run N, wait S, background S, press Type.Method [arg], click Name, type Name text, tap, hold S, show, quit) in place of the player's fingers and eyes.
/// </summary>
public static class Program
{
	/// <summary>
	/// Starts from the first scene, or from the scene named on the command line (a tool scene), on the main loop:
	/// the server's answers come in at the next frame, before the next command.
	/// </summary>
	public static void Main(string[] args) => EngineHost.RunOnMainLoop(() => Start(args));

	static void Start(string[] args)
	{
		GameScenes.Register();
		SceneManager.LoadScene(args.Length > 0 ? args[0] : "Loading");
		EngineHost.Frame();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0 || words[0].StartsWith("#"))
			{
				continue;
			}
			Console.WriteLine("> " + line.Trim());
			try
			{
				switch (words[0])
				{
					case "run": EngineHost.RunFrames(int.Parse(words[1])); break;
					case "wait": EngineHost.RunSeconds(float.Parse(words[1], CultureInfo.InvariantCulture)); break;
					case "background": EngineHost.Background(float.Parse(words[1], CultureInfo.InvariantCulture)); EngineHost.Frame(); break;
					case "tap": EngineHost.Tap(); EngineHost.Frame(); break;
					case "hold": EngineHost.Hold(float.Parse(words[1], CultureInfo.InvariantCulture)); EngineHost.Frame(); break;
					case "press": Press(words[1], words.Length > 2 ? words[2] : null); EngineHost.Frame(); break;
					case "click": Click(words[1]); EngineHost.Frame(); break;
					case "type": TypeIn(words[1], words.Length > 2 ? words[2] : ""); EngineHost.Frame(); break;
					case "show": Console.Write(Show()); break;
					case "quit": EngineHost.Quit(); return;
					default: Console.WriteLine("unknown command: " + words[0]); break;
				}
			}
			catch (Exception e) when (e is FormatException || e is OverflowException || e is IndexOutOfRangeException)
			{
				Console.WriteLine("bad argument for " + words[0] + ": " + (words.Length > 1 ? words[1] : "none"));
			}
		}
		EngineHost.Quit();
	}

	/// <summary>
	/// Calls a public method on the live component of that type, as a button or event trigger would; an
	/// object name before a colon (Name:Type.Method, Name#2:Type.Method for the second of that path) picks
	/// one of several, by its path's end. Refused while every button of that handler is hidden. A pointer
	/// handler gets a pointer event at the screen position given as x,y.
	/// </summary>
	public static void Press(string target, string arg = null)
	{
		int colon = target.IndexOf(':');
		string objectName = colon < 0 ? null : target.Substring(0, colon);
		target = target.Substring(colon + 1);
		int dot = target.LastIndexOf('.');
		string typeName = target.Substring(0, dot), method = target.Substring(dot + 1);
		Type type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(typeName)).FirstOrDefault(t => t != null);
		Component c = type == null ? null : Pick(EngineHost.FindObjects(type), objectName);
		MethodInfo[] ms = c == null ? new MethodInfo[0] : type.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public)
			.Where(x => x.Name == method && x.GetParameters().Length == (arg == null ? 0 : 1)).ToArray();
		if (ms.Length == 0)
		{
			Console.WriteLine("nothing to press: " + target);
			return;
		}
		Button[] buttons = EngineHost.FindObjects(typeof(Button)).Cast<Button>()
			.Where(b => EngineHost.Calls(b.onClick, c, method)).ToArray();
		if (buttons.Length > 0 && !buttons.Any(b => b.gameObject.activeInHierarchy))
		{
			Console.WriteLine("nothing pressed: the buttons of " + target + " are hidden");
			return;
		}
		foreach (MethodInfo m in ms)
		{
			object[] args = arg == null ? new object[0] : new[] { Convert(arg, m.GetParameters()[0].ParameterType) };
			if (args.Length > 0 && args[0] == null)
			{
				continue;
			}
			Run(() => m.Invoke(m.IsStatic ? null : c, args));
			return;
		}
		Console.WriteLine("bad argument for " + target + ": " + arg);
	}

	/// <summary>Clicks the button whose object path ends with the name (Name#2 for the second of that path), unless hidden or off.</summary>
	public static void Click(string name)
	{
		Button b = (Button)Pick(EngineHost.FindObjects(typeof(Button)), name);
		if (b == null || !b.isActiveAndEnabled)
		{
			Console.WriteLine("nothing to click: " + name + (b == null ? "" : " is hidden or off"));
			return;
		}
		Run(b.onClick.Invoke);
	}

	/// <summary>Types the text into the input field whose object path ends with the name and ends the edit, unless hidden.</summary>
	public static void TypeIn(string name, string text)
	{
		InputField f = (InputField)Pick(EngineHost.FindObjects(typeof(InputField)), name);
		if (f == null || !f.gameObject.activeInHierarchy)
		{
			Console.WriteLine("nothing to type in: " + name);
			return;
		}
		f.text = text;
		Run(() => f.onEndEdit.Invoke(text));
	}

	/// <summary>Of the components whose path ends with the name (any when null), the one at its place (Name#N, from 1) among them, active ones first.</summary>
	static Component Pick(System.Collections.Generic.List<Component> found, string name)
	{
		int place = 1, hash = name == null ? -1 : name.LastIndexOf('#');
		if (hash >= 0 && int.TryParse(name.Substring(hash + 1), out place))
		{
			name = name.Substring(0, hash);
		}
		return found.Where(o => name == null || Path(o.transform).EndsWith(name))
			.OrderByDescending(o => o.gameObject.activeInHierarchy).ElementAtOrDefault(place - 1);
	}

	static void Run(Action call)
	{
		try
		{
			call();
		}
		catch (Exception e)
		{
			Debug.LogError(e is TargetInvocationException t ? t.InnerException : e);
		}
	}

	/// <summary>The argument as that type, or null when it does not convert; a pointer event from a screen position x,y.</summary>
	static object Convert(string arg, Type t)
	{
		try
		{
			if (t == typeof(BaseEventData) || t == typeof(PointerEventData))
			{
				string[] xy = arg.Split(',');
				return new PointerEventData(EventSystem.current) { position = new Vector2(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture)) };
			}
			if (t.IsEnum)
			{
				return Enum.Parse(t, arg);
			}
			return System.Convert.ChangeType(arg, t, CultureInfo.InvariantCulture);
		}
		catch (SystemException)
		{
			return null;
		}
	}

	/// <summary>
	/// What the screen shows: every active text with its object path, a line each; and, for the rhythm
	/// prompts drawn as images, a swipe arrow's screen place and angle (degrees anticlockwise from up)
	/// and a chain's start and ends on screen.
	/// </summary>
	public static string Show()
	{
		System.Text.StringBuilder sb = new System.Text.StringBuilder();
		foreach (Text t in EngineHost.FindObjects(typeof(Text)).Cast<Text>())
		{
			if (t.isActiveAndEnabled && !string.IsNullOrEmpty(t.text))
			{
				sb.AppendLine(Path(t.transform) + ": " + t.text);
			}
		}
		foreach (UIQteSwipeObj o in EngineHost.FindObjects(typeof(UIQteSwipeObj)).Cast<UIQteSwipeObj>().Where(o => o.gameObject.activeInHierarchy && o.isSwipe))
		{
			Vector3 d = o.GetDir();
			double angle = (Math.Atan2(-d.x, d.y) * 180 / Math.PI + 360) % 360;
			sb.AppendLine(Path(o.transform) + ": arrow at " + At(o.transform.position) + FormattableString.Invariant($" angle {angle:0}"));
		}
		foreach (UIQteJoinObj o in EngineHost.FindObjects(typeof(UIQteJoinObj)).Cast<UIQteJoinObj>().Where(o => o.gameObject.activeInHierarchy && o.IsJoin))
		{
			sb.AppendLine(Path(o.transform) + ": chain " + string.Join(" -> ", new[] { o.parentStart, o.parentEnd, o.parentEnd2, o.parentEnd3 }.Where(t => t != null).Select(t => At(t.position))));
		}
		return sb.ToString();
	}

	static string At(Vector3 p)
	{
		return FormattableString.Invariant($"{p.x:0.#},{p.y:0.#}");
	}

	static string Path(Transform t)
	{
		return t.parent == null ? t.name : Path(t.parent) + "/" + t.name;
	}
}
