using UnityEngine;

/// <summary>
/// The Android store the build is made for (Platform.androidMarket). Google Play Korea is one
/// market, GOOGLE_KOREAN: currency, product ids, the review link and the shop's alerts all test
/// that name.
/// </summary>
public enum ANDROID_MARKET
{
	GOOGLE_GLOBAL,
	GOOGLE_KOREAN,
	BASE,
	TSTORE,
	TSTOREDLXTRANS,
	KT_OLLEH,
	LG_OZ,
}
