// Stand-in for the QQ client bridge: no QQ client here, requests are logged and refused.
using UnityEngine;

public static class QQClient
{
	/// <summary>Asks the QQ client to open the group with this key; always false (no client).</summary>
	public static bool JoinGroup(string groupKey)
	{
		Debug.Log("QQ stand-in: join group " + groupKey + " asked, no QQ client");
		return false;
	}
}
