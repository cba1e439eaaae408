/*
 * Static helpers that create, show and hide an Android banner through MobclixAndroid, acting only
 * when the market is GOOGLE_GLOBAL. ShowAds and HideAds store the new state in adsHide and then
 * pass it to hideBanner. The create methods position the banner by adding density-scaled offsets
 * to a base position.
 */
using UnityEngine;

public class MobclixUserManager : MonoBehaviour
{
	/// <summary>
	/// Read by the create methods: while false, CreateAndroid320x50 builds and shows a new banner;
	/// once true, it only requests a fresh ad.
	/// </summary>
	public static bool loadedSuccess;

	public static bool adsHide = true;

	private void Start()
	{
	}

	public static void InitMobclixAds()
	{
		if (Platform.Instance().GetMarket() != ANDROID_MARKET.GOOGLE_GLOBAL)
		{
			return;
		}
		float screenDensity = MobclixAndroid.getScreenDensity();
		Debug.Log("Create Mobclix Ads... ");
	}

	public static void ShowAds()
	{
		adsHide = false;
		if (Platform.Instance().GetMarket() == ANDROID_MARKET.GOOGLE_GLOBAL)
		{
			MobclixAndroid.hideBanner(adsHide);
		}
	}

	public static void HideAds()
	{
		adsHide = true;
		if (Platform.Instance().GetMarket() == ANDROID_MARKET.GOOGLE_GLOBAL)
		{
			MobclixAndroid.hideBanner(adsHide);
		}
	}

	public static void CreateAndroid320x50(float uiPosX, float xOffset, float uiPosY, float yOffset)
	{
		if (Platform.Instance().GetMarket() == ANDROID_MARKET.GOOGLE_GLOBAL)
		{
			if (!loadedSuccess)
			{
				float screenDensity = MobclixAndroid.getScreenDensity();
				// Only the offsets are scaled by density, not the base position: uiPosX 100,
				// xOffset 10 and density 1.5 give x = 115.
				MobclixAndroid.createBanner(MobclixAndroidAd.BANNER_320x50, uiPosX + xOffset * screenDensity, uiPosY + yOffset * screenDensity);
				ShowAds();
			}
			else
			{
				MobclixAndroid.getAd();
			}
		}
	}

	public static void CreateAndroid300x250(float uiPosX, float xOffset, float uiPosY, float yOffset)
	{
		if (Platform.Instance().GetMarket() == ANDROID_MARKET.GOOGLE_GLOBAL && !loadedSuccess)
		{
			float screenDensity = MobclixAndroid.getScreenDensity();
			MobclixAndroid.createBanner(MobclixAndroidAd.BANNER_300x250, uiPosX + xOffset * screenDensity, uiPosY + yOffset * screenDensity);
			ShowAds();
		}
	}
}
