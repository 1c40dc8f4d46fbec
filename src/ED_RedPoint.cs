/// <summary>
/// Red point keys: ShopNewItem to MissionBoxHas are 0 to 6 and 7 to 9 are unassigned; each Role
/// entry's value is its number minus 110000 plus 9, so Role_110001 is 10 and Role_110060 is 69,
/// after which CanUnlockFloorOrBuild, PvpUnlockPos and ShopMonthCard continue implicitly as 70, 71
/// and 72.
/// </summary>
public enum ED_RedPoint
{
	ShopNewItem,
	ShopNewFreeBox,
	Reborn,
	RoleNew,
	PvpMatch,
	MissionBoxGet,
	MissionBoxHas,
	Role_110001 = 10,
	Role_110002,
	Role_110003 = 12,
	Role_110004 = 13,
	Role_110005 = 14,
	Role_110006 = 15,
	Role_110007 = 16,
	Role_110008 = 17,
	Role_110009 = 18,
	Role_110010 = 19,
	Role_110011 = 20,
	Role_110012 = 21,
	Role_110013 = 22,
	Role_110014 = 23,
	Role_110015 = 24,
	Role_110016 = 25,
	Role_110017 = 26,
	Role_110018 = 27,
	Role_110019 = 28,
	Role_110020 = 29,
	Role_110021 = 30,
	Role_110022 = 31,
	Role_110023 = 32,
	Role_110024 = 33,
	Role_110025 = 34,
	Role_110026 = 35,
	Role_110027 = 36,
	Role_110028 = 37,
	Role_110029 = 38,
	Role_110030 = 39,
	Role_110031 = 40,
	Role_110032 = 41,
	Role_110033 = 42,
	Role_110034 = 43,
	Role_110035 = 44,
	Role_110036 = 45,
	Role_110037 = 46,
	Role_110038 = 47,
	Role_110039 = 48,
	Role_110040 = 49,
	Role_110041 = 50,
	Role_110042 = 51,
	Role_110043 = 52,
	Role_110044 = 53,
	Role_110045 = 54,
	Role_110046 = 55,
	Role_110047 = 56,
	Role_110048 = 57,
	Role_110049 = 58,
	Role_110050 = 59,
	Role_110051 = 60,
	Role_110052 = 61,
	Role_110053 = 62,
	Role_110054 = 63,
	Role_110055 = 64,
	Role_110056 = 65,
	Role_110057 = 66,
	Role_110058 = 67,
	Role_110059 = 68,
	Role_110060 = 69,
	CanUnlockFloorOrBuild,
	PvpUnlockPos,
	ShopMonthCard
}
