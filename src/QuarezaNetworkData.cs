using UnityEngine;

/// <summary>
/// XML save root for network-confirmation state. A fresh file starts out needing confirmation.
/// </summary>
public class QuarezaNetworkData
{
	public QuarezaNtData quarezaNtData; 
	
	public QuarezaNetworkData()
	{
		quarezaNtData = new QuarezaNtData();	
	}
	
	public class QuarezaNtData
	{
		public bool isNeedConfirm;
		public int confirmFailedCnt;
		
		public QuarezaNtData()
		{
			isNeedConfirm = true;
			confirmFailedCnt = 0;
		}
	}
}

public class NtData : MonoBehaviour
{
	string fileName = "bb18295yvcsa";
	
	private static NtData s_Instance = null;
	public static NtData Instance()
	{
		return s_Instance;
	}
	void OnApplicationQuit()
	{
		s_Instance = null;
	}
	
	private QuarezaNetworkData quarezaNetworkData = new QuarezaNetworkData();
	
	/// <summary>
	/// Instance is set and loaded only in Start, so calls made from other Awake methods see null.
	/// </summary>
	void Awake()
	{
	}

	// Use this for initialization
	void Start () 
	{
	   s_Instance = this;
		
		// Check file exist
		if(!SaveLoadHelper.ExistsFile(fileName))
		{
			SaveNtData();
		}
		LoadNtData();
	}
	
	public void SaveNtData()
	{
		// Serializes the current collection class and stores the XML output as a string.
		string serializedString = SaveLoadHelper.SerializeObject(typeof(QuarezaNetworkData),quarezaNetworkData);
		// Now we have a string of serialized data, store it using the CreateXML method.
		SaveLoadHelper.CreateXML(fileName, ref serializedString); 	
	}
	
	private void LoadNtData()
	{
		// load XML
		string xmlData = SaveLoadHelper.LoadXML(fileName);
		// Serialize the loaded XML into the data struct
		quarezaNetworkData= (QuarezaNetworkData)SaveLoadHelper.DeserializeObject(typeof(QuarezaNetworkData),xmlData);
	}
	
    public bool IsNeedConfirm()
    {
        return quarezaNetworkData.quarezaNtData.isNeedConfirm;
    }

    /// <summary>
    /// Both setters save to disk at once, so the state persists even if the app is killed.
    /// </summary>
    public void NtConfirmIsOK()
    {
        quarezaNetworkData.quarezaNtData.isNeedConfirm = false;
        SaveNtData();
    }
    
    public void AddFailedConfirmCnt()
    {
        quarezaNetworkData.quarezaNtData.confirmFailedCnt++;
        SaveNtData();
    }
    
    public int GetFailedConfirmCnt()
    {
        return quarezaNetworkData.quarezaNtData.confirmFailedCnt;
    }
}
