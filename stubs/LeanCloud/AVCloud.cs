// Stand-in for LeanCloud's cloud functions: the server time is the server stand-in's clock.
using System;
using System.Threading.Tasks;
using UnityEngine;

namespace LeanCloud
{
	public static class AVCloud
	{
		public static Task<DateTime> GetServerDateTimeAsync()
		{
			Debug.Log("LeanCloud stand-in: server time asked");
			return Task.FromResult(Server.Now);
		}
	}
}
