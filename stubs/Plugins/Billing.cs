// Stands in for the in-app billing plug-ins: Prime31's IABAndroid / IABAndroidManager (Google Play billing)
// and CallJavaCode (the T store billing bridge). A purchase request is recorded and answered on the next frame
// through IABAndroidManager's events: unpaid (purchaseFailedEvent) unless a test has called
// IABAndroid.SucceedNextPurchase first.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class IABAndroid
{
	/// <summary>Product ids asked for, through either bridge, in order.</summary>
	public static readonly List<string> purchaseRequests = new List<string>();
	public static int restoreRequests;

	internal static int s_Succeed;

	/// <summary>The next purchase (through either bridge) is paid; each call covers one purchase.</summary>
	public static void SucceedNextPurchase()
	{
		s_Succeed++;
	}

	public static void purchaseProduct(string productId)
	{
		IABAndroidManager.Answer("IABAndroid", productId);
	}

	/// <summary>Recorded only: nothing was ever bought, so there is nothing to restore.</summary>
	public static void restoreTransactions()
	{
		restoreRequests++;
		Debug.Log("[billing] IABAndroid.restoreTransactions");
	}

	public static void Reset()
	{
		purchaseRequests.Clear();
		restoreRequests = 0;
		s_Succeed = 0;
	}
}

// The billing answer comes back as on the device: a frame later, through a manager object named
// IABAndroidManager (kept across level loads), which raises the events from its Update.
public class IABAndroidManager : MonoBehaviour
{
	public static event Action<string> purchaseSucceededEvent;
	public static event Action<string> purchaseFailedEvent;

	static IABAndroidManager s_Instance;
	readonly List<KeyValuePair<string, bool>> m_Answers = new List<KeyValuePair<string, bool>>();

	internal static void Answer(string bridge, string productId)
	{
		IABAndroid.purchaseRequests.Add(productId);
		bool paid = IABAndroid.s_Succeed > 0;
		if (paid)
			IABAndroid.s_Succeed--;
		Debug.Log("[billing] " + bridge + ".purchaseProduct " + productId);
		if (!s_Instance)
		{
			GameObject go = new GameObject("IABAndroidManager");
			DontDestroyOnLoad(go);
			s_Instance = go.AddComponent<IABAndroidManager>();
		}
		s_Instance.m_Answers.Add(new KeyValuePair<string, bool>(productId, paid));
	}

	void Update()
	{
		if (m_Answers.Count == 0)
			return;
		KeyValuePair<string, bool>[] answers = m_Answers.ToArray();
		m_Answers.Clear();
		foreach (KeyValuePair<string, bool> a in answers)
		{
			Debug.Log("[billing] " + a.Key + ": " + (a.Value ? "paid" : "not paid"));
			Action<string> answer = a.Value ? purchaseSucceededEvent : purchaseFailedEvent;
			if (answer != null)
				answer(a.Key);
		}
	}
}

public class CallJavaCode
{
	static CallJavaCode s_Instance;

	public static CallJavaCode Instance()
	{
		if (s_Instance == null)
			s_Instance = new CallJavaCode();
		return s_Instance;
	}

	public void purchaseProduct(string productId)
	{
		IABAndroidManager.Answer("CallJavaCode", productId);
	}
}
