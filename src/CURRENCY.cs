using UnityEngine;

/// <summary>
/// Shop price currency. DOLLAR is 0, the fallback for markets Platform does not list;
/// ChangeUiCurrency swaps the icon only for values above 0.
/// </summary>
public enum CURRENCY
{
	DOLLAR = 0,
	WON = 1,
	YEN = 2,
}
