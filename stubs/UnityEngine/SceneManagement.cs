// Stand-in for UnityEngine.SceneManagement: scenes are the builders registered with EngineHost.RegisterScene.
using UnityEngine;

namespace UnityEngine.SceneManagement
{
	/// <summary>Loads registered scenes; everything not kept by DontDestroyOnLoad is destroyed first.</summary>
	public static class SceneManager
	{
		/// <summary>Loads at the end of the current frame (at once when called between frames).</summary>
		public static void LoadScene(string sceneName) => EngineHost.RequestLoad(sceneName);
		/// <summary>Loads over two frames; activation waits for allowSceneActivation.</summary>
		public static AsyncOperation LoadSceneAsync(string sceneName) => EngineHost.LoadAsync(sceneName);
	}
}
