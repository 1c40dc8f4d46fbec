// Stand-in for ShareSDK for Unity (sign-in and sharing): answers at once with success, nothing leaves the machine.
using System.Collections;
using UnityEngine;

namespace cn.sharesdk.unity3d
{
	public delegate void EventHandler(int reqID, ResponseState state, PlatformType type, Hashtable result);

	public enum PlatformType
	{
		WeChat
	}

	public enum ResponseState
	{
		Success,
		Fail,
		Cancel
	}

	/// <summary>What a share would send; only stored.</summary>
	public class ShareContent
	{
		public string text;
		public string imageUrl;
		public string title;
		public int shareType;

		public void SetText(string text) { this.text = text; }
		public void SetImageUrl(string imageUrl) { this.imageUrl = imageUrl; }
		public void SetTitle(string title) { this.title = title; }
		public void SetShareType(int shareType) { this.shareType = shareType; }
	}

	public class ShareSDK : MonoBehaviour
	{
		public static ShareSDK instance;
		public EventHandler authHandler;
		public EventHandler shareHandler;
		public EventHandler showUserHandler;
		int reqID;

		void Awake()
		{
			instance = this;
		}

		public bool IsClientValid(PlatformType type)
		{
			Debug.Log("ShareSDK stand-in: client " + type + " counted as installed");
			return true;
		}

		/// <summary>Signs in as the local machine user: "unionid" is built from the user and machine names.</summary>
		public void Authorize(PlatformType type)
		{
			Debug.Log("ShareSDK stand-in: authorize " + type);
			var result = new Hashtable();
			result["unionid"] = System.Environment.UserName + "@" + System.Environment.MachineName;
			if (authHandler != null)
			{
				authHandler(++reqID, ResponseState.Success, type, result);
			}
		}

		public void ShowPlatformList(PlatformType[] platforms, ShareContent content, int x, int y)
		{
			Debug.Log("ShareSDK stand-in: share \"" + content.title + "\": " + content.text + " (" + content.imageUrl + ")");
			if (shareHandler != null)
			{
				shareHandler(++reqID, ResponseState.Success, PlatformType.WeChat, new Hashtable());
			}
		}
	}

	public static class MiniJSON
	{
		public static string jsonEncode(Hashtable table)
		{
			return System.Text.Json.JsonSerializer.Serialize(table);
		}
	}
}
