/*
 * Keeps this object across scene loads on the GOOGLE_GLOBAL market, and destroys it on any other
 * market.
 */
using System;
using UnityEngine;

public class MobclixParent : MonoBehaviour
{
	private void Start()
	{
		if (Platform.Instance().GetMarket() == ANDROID_MARKET.GOOGLE_GLOBAL)
		{
			DontDestroyOnLoad(base.gameObject);
		}
		else
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}
}
