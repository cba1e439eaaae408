/*
 * Stores which playable character is selected and whether the two extra characters are unlocked,
 * saved as XML through SaveLoadHelper with the same Awake pattern as BagData: register the
 * instance, write defaults if no file exists, then load. Selection indices are 0, 1 and 2, and the
 * unlock setters and Choose methods change memory only until SaveInAppData is called.
 */
using UnityEngine;

public class ProjectZinInAppData
{
	public InAppData inAppData; 
	
	public ProjectZinInAppData()
	{
		inAppData = new InAppData();	
	}
	
	public class InAppData
	{
		public int nowPlayerIdx;
		public bool isOpenDog;
		public bool isOpenSolid;
		
		public InAppData()
		{
			// Index 0 is the default character, and ChooseZinCharacter can always select it.
			nowPlayerIdx = 0;
			isOpenDog = false;
			isOpenSolid = false;
		}
	}
}

public class InAppData : MonoBehaviour
{
	string fileName = "bb1829ayvcsa";
	
	private static InAppData s_Instance = null;
	public static InAppData Instance()
	{
		return s_Instance;
	}
	void OnApplicationQuit()
	{
		s_Instance = null;
	}
	
	private ProjectZinInAppData inAppData = new ProjectZinInAppData();
	
	void Awake()
	{
	    s_Instance = this;
		
		// Check file exist
		if(!SaveLoadHelper.ExistsFile(fileName))
		{
			SaveInAppData();
		}
		LoadInAppData();
	}
	
	// Use this for initialization
	void Start () 
	{
	}
	
	public int GetCurrentCharacter()
	{
		return inAppData.inAppData.nowPlayerIdx;
	}
	
	/// <summary>
	/// This does not save; call SaveInAppData to keep the change.
	/// </summary>
	public void OpenDogCharacter(bool open)
	{
		inAppData.inAppData.isOpenDog = open;
	}
	
	public void OpenSolidCharacter(bool open)
	{
		inAppData.inAppData.isOpenSolid = open;
	}
	
	public void ChooseZinCharacter()
	{
		inAppData.inAppData.nowPlayerIdx = 0;
	}
	
	public void ChooseDogCharacter()
	{
		// A locked character leaves the current selection unchanged, and each successful pick
		// unlocks the achievement again.
		if(inAppData.inAppData.isOpenDog)
		{
			OpenFeintManager.UnlockAchievement(ACHIEVEMENT.HOTDOG);
			inAppData.inAppData.nowPlayerIdx = 1;	
		}
	}
	public void ChooseSolidCharacter()
	{
		if(inAppData.inAppData.isOpenSolid)
		{
			Debug.Log( ACHIEVEMENT.FURTUREBOY);
			OpenFeintManager.UnlockAchievement(ACHIEVEMENT.FURTUREBOY);
			inAppData.inAppData.nowPlayerIdx = 2;	
		}
	}
	
	public bool IsOpenDogCharacter()
	{
		return inAppData.inAppData.isOpenDog;
	}
	
	public bool IsOpenSolidCharacter()
	{
		return inAppData.inAppData.isOpenSolid;
	}
	
	public void SaveInAppData()
	{
		// Serializes the current collection class and stores the XML output as a string.
		string serializedString = SaveLoadHelper.SerializeObject(typeof(ProjectZinInAppData),inAppData);
		// Now we have a string of serialized data, store it using the CreateXML method.
		SaveLoadHelper.CreateXML(fileName, ref serializedString); 	
	}
	
	private void LoadInAppData()
	{
		// load XML
		string xmlData = SaveLoadHelper.LoadXML(fileName);
		// Serialize the loaded XML into the data struct
		inAppData = (ProjectZinInAppData)SaveLoadHelper.DeserializeObject(typeof(ProjectZinInAppData),xmlData);
	}
	
}
