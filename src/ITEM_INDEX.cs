using UnityEngine;

/// <summary>
/// Shop item slots in the order of ShopStateItem.m_ItemName; COUNT is the size of the saved
/// itemCnt array and must stay last.
/// </summary>
public enum ITEM_INDEX
{
	INVINCIBLE_10,
	INVINCIBLE_5,
	GHOST_SHOES_10,
	GHOST_SHOES_5,
	FAST_SHOES_12,
	FAST_SHOES_7,
	MANTLE_10,
	MANTLE_5,
	COUNT,
}
