// Stands in for the Java side of the DTS plug-in (com.dts.DtsPlugin: the phone's number and a dialog),
// reached through AndroidJavaClass by name. Its dialog is kept as the showing alert; clicks go through
// EtceteraAndroidManager.
namespace com.dts
{
	public class DtsPlugin
	{
		static DtsPlugin s_Instance;

		/// <summary>What PhoneNumber answers; empty, as on a device without a SIM, unless a test sets one.</summary>
		public static string lineNumber = string.Empty;
		public static int phoneNumberRequests;

		public static DtsPlugin Instance()
		{
			if (s_Instance == null)
				s_Instance = new DtsPlugin();
			return s_Instance;
		}

		public string PhoneNumber()
		{
			phoneNumberRequests++;
			return lineNumber;
		}

		public void ShowAlert(string title, string message, string positiveButton, string negativeButton, string note)
		{
			EtceteraAndroid.Show(title, message, new string[] { positiveButton, negativeButton }, note);
		}
	}
}
