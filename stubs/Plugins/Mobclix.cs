// Stands in for Prime31's Mobclix plug-in for Android (MobclixAndroid, MobclixAndroidAd): no ads are shown;
// the banner asked for, where, whether it is hidden and how many fresh ads were asked for are recorded.
using UnityEngine;

public enum MobclixAndroidAd
{
	BANNER_320x50,
	BANNER_300x250
}

public static class MobclixAndroid
{
	/// <summary>What getScreenDensity answers (a test may set another device's density).</summary>
	public static float screenDensity = 1f;

	public static int bannersCreated;
	public static MobclixAndroidAd bannerType;
	public static float bannerX;
	public static float bannerY;
	public static bool bannerHidden;
	public static int adRequests;

	public static float getScreenDensity()
	{
		return screenDensity;
	}

	public static void createBanner(MobclixAndroidAd type, float x, float y)
	{
		bannersCreated++;
		bannerType = type;
		bannerX = x;
		bannerY = y;
		bannerHidden = false;
		Debug.Log("[mobclix] createBanner " + type + " at " + x + ", " + y);
	}

	public static void hideBanner(bool hide)
	{
		bannerHidden = hide;
		Debug.Log("[mobclix] hideBanner " + hide);
	}

	public static void getAd()
	{
		adRequests++;
		Debug.Log("[mobclix] getAd");
	}

	public static void Reset()
	{
		screenDensity = 1f;
		bannersCreated = 0;
		bannerType = MobclixAndroidAd.BANNER_320x50;
		bannerX = 0f;
		bannerY = 0f;
		bannerHidden = false;
		adRequests = 0;
	}
}
