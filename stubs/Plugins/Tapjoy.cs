// Stands in for the Java side of the Tapjoy SDK (com.tapjoy.TapjoyLog, com.tapjoy.TapjoyConnect), reached
// through AndroidJavaClass by name: no offer wall is shown and the balance holds only the points a test
// grants (TapjoyConnect.GrantTapPoints); each request is answered at once through its didReceive* flags.
using UnityEngine;

namespace com.tapjoy
{
	public class TapjoyLog
	{
		public static bool loggingEnabled;

		public static void enableLogging(bool enable)
		{
			loggingEnabled = enable;
		}
	}

	public class TapjoyConnect
	{
		static TapjoyConnect s_Instance;
		static int s_Points;

		public static string appId;
		public static int offerWallsShown;
		public static bool videoAdsInitialized;

		int m_Total;
		bool m_GotPoints;
		bool m_GetFailed;
		bool m_Spent;
		bool m_SpendFailed;

		public static void requestTapjoyConnect(object activity, string appID, string secretKey)
		{
			appId = appID;
			if (s_Instance == null)
				s_Instance = new TapjoyConnect();
			Debug.Log("[tapjoy] requestTapjoyConnect " + appID);
		}

		public static TapjoyConnect getTapjoyConnectInstance()
		{
			return s_Instance;
		}

		/// <summary>The player earned points on the offer wall (a test's call).</summary>
		public static void GrantTapPoints(int points)
		{
			s_Points += points;
		}

		/// <summary>The balance left on the Tapjoy side.</summary>
		public static int TapPoints
		{
			get { return s_Points; }
		}

		public static void Reset()
		{
			s_Instance = null;
			s_Points = 0;
			appId = null;
			offerWallsShown = 0;
			videoAdsInitialized = false;
		}

		public void initVideoAd()
		{
			videoAdsInitialized = true;
		}

		public void showOffers()
		{
			offerWallsShown++;
			Debug.Log("[tapjoy] showOffers");
		}

		public void getTapPoints()
		{
			m_GetFailed = false;
			m_Total = s_Points;
			m_GotPoints = true;
		}

		public int getTapPointsTotal()
		{
			return m_Total;
		}

		public void spendTapPoints(int amount)
		{
			m_Spent = false;
			m_SpendFailed = amount < 0 || amount > s_Points;
			if (m_SpendFailed)
				return;
			s_Points -= amount;
			m_Total = s_Points;
			m_Spent = true;
			Debug.Log("[tapjoy] spendTapPoints " + amount);
		}

		public bool didReceiveGetTapPointsData()
		{
			return m_GotPoints;
		}

		public bool didReceiveGetTapPointsDataFail()
		{
			return m_GetFailed;
		}

		public bool didReceiveSpendTapPointsData()
		{
			return m_Spent;
		}

		public bool didReceiveSpendTapPointsDataFail()
		{
			return m_SpendFailed;
		}
	}
}
