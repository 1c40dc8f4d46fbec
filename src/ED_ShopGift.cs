/// <summary>
/// Shop gift keys: NoGiftDay to OtherBuyCount are 0 to 7, then each RefreshTimeIdN equals N plus 6,
/// from RefreshTimeId2 at 8 to RefreshTimeId20 at 26.
/// </summary>
public enum ED_ShopGift
{
	NoGiftDay,
	IsGetFirstGift,
	RoleId,
	IsLastRefreshed,
	OtherId,
	OtherParam01,
	OtherStartTime,
	OtherBuyCount,
	RefreshTimeId2,
	RefreshTimeId3,
	RefreshTimeId4,
	RefreshTimeId5,
	RefreshTimeId6,
	RefreshTimeId7,
	RefreshTimeId8,
	RefreshTimeId9,
	RefreshTimeId10,
	RefreshTimeId11,
	RefreshTimeId12,
	RefreshTimeId13,
	RefreshTimeId14,
	RefreshTimeId15,
	RefreshTimeId16,
	RefreshTimeId17,
	RefreshTimeId18,
	RefreshTimeId19,
	RefreshTimeId20
}
