// Stand-in for the QQ client bridge: an installed QQ client, requests are logged.
using UnityEngine;

public static class QQClient
{
	/// <summary>Asks the QQ client to open the group with this key; the stand-in's client opens it.</summary>
	public static bool JoinGroup(string groupKey)
	{
		Debug.Log("QQ stand-in: opened group " + groupKey);
		return true;
	}
}
