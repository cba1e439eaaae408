using UnityEngine;

/// <summary>
/// The Android store the build is made for (Platform.androidMarket). Google Play Korea is one
/// market, GOOGLE_KOREAN: currency, product ids and the review link all test that name.
/// </summary>
public enum ANDROID_MARKET
{
	GOOGLE_GLOBAL,
	GOOGLE_KOREAN,
	GOOGLE,
	BASE,
	TSTORE,
	TSTOREDLXTRANS,
	KT_OLLEH,
	LG_OZ,
}
