using UnityEngine;

/// <summary>
/// UIDanceSceneCtrl.cs
/// 跳舞场景控制器
/// UI Danch Scene Controller
/// </summary>
public class UIDanceSceneCtrl : MonoBehaviour {
	
	/// <summary>
	/// Empty placeholder; the background controller only activates and deactivates this object.
	/// </summary>
	void Start () {
	}

	/// <summary>
	/// 播放事件
	/// </summary>
	public void OnPlay(){
		
	}

	/// <summary>
	/// 播放完成事件
	/// </summary>
	public void OnPlayFinished(){
	}

	void Update () {
	}

	public void KMDebug(){
		Debug.Log(" ---------KMDebug----------",gameObject);
	}
	public void KMEditor(){
		Debug.Log(" ---------KMEditor----------",gameObject);
	}
}
