/*
 * Keeps a small saved record for the Google global market: a numeric user ID and a date-and-hour
 * stamp that gates review prompts. Start makes sure the save file exists, loads it and notes
 * whether a user ID is still needed. SetUserID stores an ID and shows it through OnGUI.
 */
using UnityEngine;
using System;


public class GooglePlayer : MonoBehaviour {

	private static GooglePlayer s_Instance = null;
	private string fileName = "bb18295ktcsa";

	private GoogleData googleData= new GoogleData();
	
	private string basicText = "User ID : ";
    private string useText = String.Empty;
    private string userID = String.Empty;
	
	private bool needUserID = true;

	public static GooglePlayer Instance()
	{
		return s_Instance;
	}
	
	void OnApplicationQuit(){
		s_Instance = null;
	}
	
	void Awake()
	{
		if(Platform.Instance().GetMarket() != ANDROID_MARKET.GOOGLE_GLOBAL)
		{
			// Deactivating the object here keeps Start from running, so Instance() stays null on
			// other markets.
			this.gameObject.active = false;
		}
	}
	
	void Start () {
		s_Instance = this;
		if(SaveLoadHelper.ExistsFile(fileName) == false)
			SaveGGData();

        LoadGGData();
		
		if( googleData.ggData.id == -1)
		{
			Debug.Log (" I need a id --------------------");	
			needUserID = true; 
		}
		else
		{
			Debug.Log (" I don't need id --------------------");	
			SetUserID( googleData.ggData.id.ToString());
			needUserID = false; 
		}        
		SaveGGData();
	}
	
	void OnGUI()
	{
        GUI.Label (new Rect (10, 10, 1000, 20), useText);
	}
	
	public void SaveGGData()
	{
		if( googleData.ggData.startTime == -1)
		{
			Debug.Log (" before start Time Value : " + googleData.ggData.startTime);
			string myTime = DateTime.Now.ToString("yyyyMMdd") + DateTime.Now.ToString("HH");
			// The value is the date digits followed by the two hour digits, so the +3 in
			// CanIShowAskForReview means three hours on the same day.
			googleData.ggData.startTime = int.Parse(myTime);
		}
		
		 string data = SaveLoadHelper.SerializeObject(typeof(GoogleData), googleData);
		 SaveLoadHelper.CreateXML(fileName, ref data);
		 Debug.Log ("save gg data" + googleData.ggData.id);
	}

	private void LoadGGData()
	{
		string data = SaveLoadHelper.LoadXML(fileName);
		googleData = (GoogleData)SaveLoadHelper.DeserializeObject(typeof(GoogleData), data);
	}
	
	public void SetUserID(string newId)
	{
		userID = newId;
		useText = basicText + userID;
		
		// long.Parse throws on a non-numeric ID. The new ID stays in memory until SaveGGData runs.
		googleData.ggData.id = long.Parse(newId);
		needUserID = false;
	}
	
	public string GetUserID()
	{
		return googleData.ggData.id.ToString();
	}
	
	public bool IsNeedUserID()
	{
		return needUserID;
	}
	
	public bool CanIShowAskForReview()
	{ 
		bool showAskForReview = false;
		string myTime = DateTime.Now.ToString("yyyyMMdd") + DateTime.Now.ToString("HH");
		int curTMP = int.Parse(myTime);
			
		
		if( googleData.ggData.startTime +3 < curTMP)
		{			
			// Each true result moves the stamp forward by one unit, in memory only, until
			// SaveGGData is called again.
			googleData.ggData.startTime++;
			Debug.Log ("Show AskForReview now! -----------------------");	
			
			showAskForReview = true; 
		} 
		else
		{
			Debug.Log ("Wait for min...   -----------------------");		
			showAskForReview = false; 
		}
		
		Debug.Log ("curtime time" + curTMP);		
		Debug.Log ("start time" + googleData.ggData.startTime);		
		
		return showAskForReview;
	}
}
