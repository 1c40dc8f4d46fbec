/*
 * Reads character table values. Ids below 100 already count as resource ids, and any other id
 * reads its "Res" column.
 */
using UnityEngine;
using ZenveRix;

public class StaticRole : StaticJson<StaticRole> 
{

    public static int GetResId(int id)
    {

        if (id < 100)
        {
            return id;

        }
        return Instance().GetInt(id, "Res");




    }

	/// <summary>
	/// Returns the "sex" value of the first id whose "Res" matches, or 1 when no id matches.
	/// </summary>
	public int GetSex(int resId)
	{
		for (int i = 0; i < allID.Length; i++) {
			int id = allID [i];
			if (GetInt (id, "Res") == resId) {
				return GetInt (id, "sex");
			}

		}
		return 1;
	}
}
