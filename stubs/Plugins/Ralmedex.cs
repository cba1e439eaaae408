// Stands in for the Java side of the Ralmedex plug-in (com.ralmedex.RalmedexPlugin: the Tnk offer wall and a
// dialog), reached through AndroidJavaClass by name. Point queries answer at once by SendMessage to the
// TnkManager object, as the plug-in's UnitySendMessage does; the balance holds only the points a test grants
// (GrantTnkPoints). Its dialog is kept as the showing alert; clicks go through EtceteraAndroidManager.
using UnityEngine;

namespace com.ralmedex
{
	public class RalmedexPlugin
	{
		static RalmedexPlugin s_Instance;
		static int s_Points;

		public static int offerWallsShown;

		public static RalmedexPlugin Instance()
		{
			if (s_Instance == null)
				s_Instance = new RalmedexPlugin();
			return s_Instance;
		}

		/// <summary>The player earned points on the Tnk offer wall (a test's call).</summary>
		public static void GrantTnkPoints(int points)
		{
			s_Points += points;
		}

		/// <summary>The balance left on the Tnk side.</summary>
		public static int TnkPoints
		{
			get { return s_Points; }
		}

		public static void Reset()
		{
			s_Points = 0;
			offerWallsShown = 0;
		}

		public void ShowTnkOffer()
		{
			offerWallsShown++;
			Debug.Log("[tnk] ShowTnkOffer");
		}

		public void QueryTnkOffer()
		{
			Send("GetTnkPoint", s_Points);
		}

		public void QueryTnkSpendAllPoint()
		{
			int spent = s_Points;
			s_Points = 0;
			Send("GetSpendTnkPoint", spent);
		}

		public void ShowAlert(string title, string message, string positiveButton, string negativeButton, string note)
		{
			EtceteraAndroid.Show(title, message, new string[] { positiveButton, negativeButton }, note);
		}

		static void Send(string method, int points)
		{
			GameObject receiver = GameObject.Find("TnkManager");
			if (receiver == null)
			{
				Debug.Log("[tnk] no TnkManager object for " + method);
				return;
			}
			receiver.SendMessage(method, points.ToString());
		}
	}
}
