using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using ZenveRix;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the game for a test as the start does: the scenes it registers, a save folder of the test
/// run's own, frames of simulated time, and the start's own press and show.
/// </summary>
public static class TestGame
{
	static readonly string dataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);
	static readonly string serverPath = dataPath + "-server";

	static TestGame()
	{
		Environment.SetEnvironmentVariable("GAME_DATA_PATH", dataPath);
		Environment.SetEnvironmentVariable("GAME_SERVER_PATH", serverPath);
		GameScenes.Register();
	}

	/// <summary>A first start: no save, nothing on the server.</summary>
	public static void NewSave()
	{
		EngineHost.Reset();
		foreach (string path in new[] { dataPath, serverPath })
		{
			if (Directory.Exists(path))
			{
				Directory.Delete(path, true);
			}
		}
		PlayerPrefs.DeleteAll();
		LocalTools.ClearAllData();
		ForgetStores();
		LeanCloud.AVObject.ClearAll();
		UnityEngine.Random.InitState(1);
		// What the last run left in the game's statics: the server records and the open dialogs and panels.
		AV_Manager.curPlayerObj = null;
		UserDataManager.curPlayerObj = null;
		UIGuideDialogCtrl.isShowing = false;
		UITipPvpLvUpPanel.isShowing = false;
		UIOfflinePanel.IsShowing = false;
		UIBuildAwardPanel.IsShowing = false;
		typeof(UITipManager).GetProperty("HasPanel").SetValue(null, false);
		typeof(UITopInfoCtrl).GetProperty("HasPanel").SetValue(null, false);
	}

	/// <summary>
	/// Drops every save store, so each loads again from the save, and takes the listeners of
	/// the dropped stores and of destroyed objects off the game's static events: a new process.
	/// </summary>
	public static void ForgetStores()
	{
		IList stores = (IList)typeof(LocalTools).GetField("stores", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
		HashSet<object> gone = new HashSet<object>(stores.Cast<object>());
		HashSet<Type> types = new HashSet<Type>();
		foreach (Type type in typeof(HeroData).Assembly.GetTypes())
		{
			for (Type t = type; t != null && !t.ContainsGenericParameters; t = t.BaseType)
			{
				types.Add(t);
			}
		}
		foreach (object store in gone)
		{
			for (Type t = store.GetType(); t != null; t = t.BaseType)
			{
				t.GetField("m_instance", BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.DeclaredOnly)?.SetValue(null, null);
			}
		}
		stores.Clear();
		foreach (Type t in types)
		{
			foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (typeof(Delegate).IsAssignableFrom(f.FieldType) && !f.IsLiteral && f.GetValue(null) is Delegate d)
				{
					Delegate kept = null;
					foreach (Delegate call in d.GetInvocationList())
					{
						bool destroyed = call.Target is UnityEngine.Object o && o == null;
						if (!destroyed && !gone.Contains(call.Target))
						{
							kept = Delegate.Combine(kept, call);
						}
					}
					f.SetValue(null, kept);
				}
			}
		}
	}

	/// <summary>Loads a scene the start registers and runs some frames.</summary>
	public static void Load(string scene, int frames = 10)
	{
		SceneManager.LoadScene(scene);
		EngineHost.RunFrames(frames);
	}

	/// <summary>A new save, then the Game scene.</summary>
	public static void StartGame()
	{
		NewSave();
		Load("Game");
	}

	/// <summary>
	/// A save past the tutorial (every system open) with the first building unlocked, paid with
	/// the given gold, then the Game scene.
	/// </summary>
	public static void StartPlayedGame(double gold = 1e6)
	{
		StartGame();
		GuideManager.instance.OpenAllGameSystem();
		HeroData.instance.AddBasicValue(E_HeroAttribute.Gold, new BasicValue(gold));
		FloorManager.instance.UnlockBuild(0);
		EngineHost.RunFrames(5);
	}

	public static void Press(string target, string arg = null)
	{
		Program.Press(target, arg);
		EngineHost.Frame();
	}

	public static void Click(string name)
	{
		Program.Click(name);
		EngineHost.Frame();
	}

	/// <summary>A hundred hero levels through the x100 button that two quick upgrades show.</summary>
	public static void UpgradeHero100()
	{
		Press("UIBtnUpgradeHero.OnClick");
		Press("UIBtnUpgradeHero.OnClick");
		Click("btn100");
	}

	/// <summary>What the start prints (the log among it) while the action runs.</summary>
	public static string Said(Action action)
	{
		TextWriter was = Console.Out;
		StringWriter said = new StringWriter();
		Console.SetOut(said);
		try
		{
			action();
		}
		finally
		{
			Console.SetOut(was);
		}
		return said.ToString();
	}

	public static string Show()
	{
		return Program.Show();
	}

	public static T Find<T>() where T : Component
	{
		return (T)EngineHost.FindObjects(typeof(T)).Find(c => c.gameObject.activeInHierarchy) ?? (T)EngineHost.FindObjects(typeof(T)).Find(c => true);
	}

	/// <summary>Runs frames until the condition holds: the server's answers come on worker threads.</summary>
	public static bool RunUntil(Func<bool> done)
	{
		for (int i = 0; i < 600 && !done(); i++)
		{
			System.Threading.Thread.Sleep(2);
			EngineHost.Frame();
		}
		return done();
	}
}
