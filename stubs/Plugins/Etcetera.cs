// Stands in for Prime31's Etcetera plug-in for Android (EtceteraAndroid, EtceteraAndroidManager): an alert
// is kept and printed instead of shown; a click on one of its buttons (the host's or a test's call, as the
// player's tap on the device) raises alertButtonClickedEvent with that button's text.
using System;
using UnityEngine;

public static class EtceteraAndroid
{
	/// <summary>The last alert shown (also by the Java-side alerts); buttons in the order given.</summary>
	public static string alertTitle;
	public static string alertMessage;
	public static string[] alertButtons = new string[0];
	/// <summary>The fifth string the Java-side ShowAlert takes; null for Etcetera's own alerts.</summary>
	public static string alertNote;
	/// <summary>True from showAlert until one of its buttons is clicked.</summary>
	public static bool alertShowing;
	public static int alertsShown;
	public static bool initialized;

	public static void Init()
	{
		initialized = true;
	}

	public static void showAlert(string title, string message, string positiveButton)
	{
		Show(title, message, new string[] { positiveButton }, null);
	}

	public static void showAlert(string title, string message, string positiveButton, string negativeButton)
	{
		Show(title, message, new string[] { positiveButton, negativeButton }, null);
	}

	internal static void Show(string title, string message, string[] buttons, string note)
	{
		alertTitle = title;
		alertMessage = message;
		alertButtons = buttons;
		alertNote = note;
		alertShowing = true;
		alertsShown++;
		Debug.Log("[alert] " + title + " | " + message + " | " + string.Join(" / ", buttons));
	}

	public static void Reset()
	{
		alertTitle = null;
		alertMessage = null;
		alertButtons = new string[0];
		alertNote = null;
		alertShowing = false;
		alertsShown = 0;
		initialized = false;
	}
}

public static class EtceteraAndroidManager
{
	public static event Action<string> alertButtonClickedEvent;

	/// <summary>
	/// Clicks the showing alert's button with this text: the alert closes and alertButtonClickedEvent is
	/// raised with the text. False (and nothing raised) when no alert is showing or it has no such button.
	/// </summary>
	public static bool ClickAlertButton(string text)
	{
		if (!EtceteraAndroid.alertShowing || Array.IndexOf(EtceteraAndroid.alertButtons, text) < 0)
		{
			Debug.Log("[alert] no showing alert has the button " + text);
			return false;
		}
		EtceteraAndroid.alertShowing = false;
		Debug.Log("[alert] clicked " + text);
		if (alertButtonClickedEvent != null)
			alertButtonClickedEvent(text);
		return true;
	}
}
