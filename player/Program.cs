using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Plays the Unity player's part: loads the first scene, runs frames, and takes typed commands
/// (run N, wait S, background S, press Type.Method [arg], tap, show, quit) in place of the player's fingers and eyes.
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
			switch (words[0])
			{
				case "run": EngineHost.RunFrames(int.Parse(words[1])); break;
				case "wait": EngineHost.RunSeconds(float.Parse(words[1], CultureInfo.InvariantCulture)); break;
				case "background": EngineHost.Background(float.Parse(words[1], CultureInfo.InvariantCulture)); EngineHost.Frame(); break;
				case "tap": EngineHost.Tap(); EngineHost.Frame(); break;
				case "press": Press(words[1], words.Length > 2 ? words[2] : null); EngineHost.Frame(); break;
				case "show": Console.Write(Show()); break;
				case "quit": EngineHost.Quit(); return;
				default: Console.WriteLine("unknown command: " + words[0]); break;
			}
		}
		EngineHost.Quit();
	}

	/// <summary>
	/// Calls a method on the live component of that type, as a button or event trigger would; an
	/// object name before a colon (Name:Type.Method) picks one of several, by its path's end.
	/// </summary>
	public static void Press(string target, string arg = null)
	{
		int colon = target.IndexOf(':');
		string objectName = colon < 0 ? null : target.Substring(0, colon);
		target = target.Substring(colon + 1);
		int dot = target.LastIndexOf('.');
		string typeName = target.Substring(0, dot), method = target.Substring(dot + 1);
		Type type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(typeName)).FirstOrDefault(t => t != null);
		Component c = type == null ? null : EngineHost.FindObjects(type).Cast<Component>()
			.Where(o => objectName == null || Path(o.transform).EndsWith(objectName))
			.OrderByDescending(o => o.gameObject.activeInHierarchy).FirstOrDefault();
		MethodInfo m = c == null ? null : type.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
			.FirstOrDefault(x => x.Name == method && x.GetParameters().Length == (arg == null ? 0 : 1));
		if (m == null)
		{
			Console.WriteLine("nothing to press: " + target);
			return;
		}
		object[] args = arg == null ? new object[0] : new[] { Convert(arg, m.GetParameters()[0].ParameterType) };
		try
		{
			m.Invoke(m.IsStatic ? null : c, args);
		}
		catch (TargetInvocationException e)
		{
			Debug.LogError(e.InnerException);
		}
	}

	static object Convert(string arg, Type t)
	{
		if (t.IsEnum)
		{
			return Enum.Parse(t, arg);
		}
		return System.Convert.ChangeType(arg, t, CultureInfo.InvariantCulture);
	}

	/// <summary>What the screen shows: every active text with its object path, a line each.</summary>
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
		return sb.ToString();
	}

	static string Path(Transform t)
	{
		return t.parent == null ? t.name : Path(t.parent) + "/" + t.name;
	}
}
