/*
 * Holds build-wide store settings set in the inspector and exposes them through a static instance
 * that is only assigned in Start, so Instance() is null before then.
 */
using UnityEngine;

public class Platform : MonoBehaviour {
	// Variable
	private CURRENCY currency;
	public bool useArm = false;
	public bool useTestServer =false;
	public ANDROID_MARKET androidMarket = ANDROID_MARKET.GOOGLE_GLOBAL;		// Default to Google
	public int version = 100;		// 1.1 버전으로 패치시 1.1 버전 보내도록 함	

	private static Platform sInstance = null;
	public static Platform Instance() {
		return sInstance;
	}
	
	void Start() {
		sInstance = this;
		Application.targetFrameRate = 60;
		
		// 스토어 결정
		if (this.androidMarket == ANDROID_MARKET.TSTORE){
			this.currency = CURRENCY.WON;
			version = 100;
		}else if(this.androidMarket == ANDROID_MARKET.KT_OLLEH){
			this.currency = CURRENCY.WON;
		}else if(this.androidMarket == ANDROID_MARKET.LG_OZ){
			this.currency = CURRENCY.WON;
		}else if(this.androidMarket == ANDROID_MARKET.GOOGLE_GLOBAL || this.androidMarket == ANDROID_MARKET.GOOGLE_KOREAN){
			this.currency = CURRENCY.DOLLAR;	
			version = 100;
		}
	}
	
	
	public CURRENCY GetCurrency()
	{
		return currency;	
	}
	
	public ANDROID_MARKET GetMarket()
	{
		return androidMarket;	
	}
	
	public bool UseArm()
	{
		return useArm;	
	}
	public bool UseTestServer()
	{
		return useTestServer;
	}
	
	public int GetVersion()
	{
		return version;	
	}	
	
}
