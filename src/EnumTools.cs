using System;

/// <summary>
/// Enum helpers.
/// </summary>
public static class EnumTools
{
	/// <summary>
	/// Every value of E, in value order.
	/// </summary>
	public static E[] EnumConvertArray<E>() where E : struct, Enum
	{
		return (E[])Enum.GetValues(typeof(E));
	}
}
