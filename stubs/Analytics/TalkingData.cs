// Stand-in for the TalkingData Game Analytics SDK: calls are logged, nothing is sent.
using UnityEngine;

public static class TalkingDataGA
{
	public static void OnStart(string appId, string channelId)
	{
		Debug.Log("TalkingData stand-in: start, app " + appId + ", channel " + channelId);
	}

	public static void OnEnd()
	{
		Debug.Log("TalkingData stand-in: end");
	}

	/// <summary>The machine's name stands for the device id.</summary>
	public static string GetDeviceId()
	{
		return System.Environment.MachineName;
	}
}

public enum AccountType
{
	ANONYMOUS
}

public class TDGAAccount
{
	public static TDGAAccount SetAccount(string accountId)
	{
		Debug.Log("TalkingData stand-in: account " + accountId);
		return new TDGAAccount();
	}

	public void SetAccountType(AccountType type)
	{
		Debug.Log("TalkingData stand-in: account type " + type);
	}
}
