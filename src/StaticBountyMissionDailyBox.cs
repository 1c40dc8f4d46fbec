/*
 * Daily PVE and PVP caps, read from row 1's "m1count" and "m2count" columns.
 */
using UnityEngine;

public class StaticBountyMissionDailyBox : StaticJson<StaticBountyMissionDailyBox> {
	public static int PveCount {
		get {
			return Instance ().GetInt (1, "m1count");
		}
	}
	public static int PvpCount {
		get {
			return Instance ().GetInt (1, "m2count");
		}
	}
}
