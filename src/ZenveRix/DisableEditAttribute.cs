using System;
using UnityEngine;

namespace ZenveRix
{
	/// <summary>
	/// Inspector marker: the field is shown read-only. No effect at run time.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	public class DisableEditAttribute : PropertyAttribute
	{
	}
}
