/*
 * Keeps the player's saved inventory (coins, per-item counts, the item armed for the next stage, a
 * review-prompt counter and bonus shuriken) in a ProjectZinBagData tree that SaveLoadHelper
 * serializes to XML under a fixed file name. Awake registers the static instance, writes a default
 * file if none exists and then loads it, so Instance() returns null before Awake and after
 * OnApplicationQuit. Coin and item changes stay in memory until SaveBagData runs, while the review
 * and shuriken methods save at once.
 */
using UnityEngine;

public class ProjectZinBagData
{
	public BagData curBagData; 
	
	public ProjectZinBagData()
	{
		curBagData = new BagData();	
	}
	
	public class BagData
	{
		public int myCoin;
		public int useableItem;
		public int askForReviewCheckCnt;
		public int extraShuriken;
		public int[] itemCnt;
		
		public BagData()
		{
			myCoin = 0;
			// -1 means no item is armed, and HaveUseableItem and UsedItem rely on this value.
			useableItem = -1;
			itemCnt = new int[(int)ITEM_INDEX.COUNT];
			askForReviewCheckCnt = 0;
			extraShuriken = 0; 
			for(int i=0;i<(int)ITEM_INDEX.COUNT;++i)
				itemCnt[i] = 0;
		}
	}
}

public class BagData : MonoBehaviour
{
	string fileName = "bb1829ayvcso";
	
	private static BagData s_Instance = null;
	public static BagData Instance()
	{
		return s_Instance;
	}
	void OnApplicationQuit()
	{
		s_Instance = null;
	}
	
	private ProjectZinBagData bagData = new ProjectZinBagData();
	
	void Awake()
	{
	    s_Instance = this;
		
		// Check file exist
		if(!SaveLoadHelper.ExistsFile(fileName))
		{
			// Writing the defaults first means LoadBagData below always finds a file to read on
			// first launch.
			SaveBagData();
		}
		LoadBagData();
	}
	
	// Use this for initialization
	void Start () 
	{
	}
	
	public bool HaveUseableItem()
	{
		return (bagData.curBagData.useableItem == -1) ? false : true;
	}
	
	public int GetUseableItem()
	{
		return bagData.curBagData.useableItem;
	}
	
	// 스테이지 마다 사용할 수 아이템 제거
	public void UsedItem()
	{
		OpenFeintManager.UnlockAchievement(ACHIEVEMENT.USE_ITEM);
		bagData.curBagData.useableItem = -1;
	}
	
	private void AddItem(ITEM_INDEX itemIdx, int itemCnt)
	{
		bagData.curBagData.itemCnt[(int)itemIdx] += itemCnt;
	}
	
	public void AddItem(ITEM_INDEX itemIdx)
	{
		bagData.curBagData.itemCnt[(int)itemIdx] += 1;
	}
	
	public void AddCoin(int addCoin)
	{
		bagData.curBagData.myCoin += addCoin;
	}
	
	/// <summary>
	/// Refuses a spend that would drop below zero and leaves the balance unchanged: 30 coins minus
	/// 50 returns false, while 30 minus 30 succeeds and leaves 0.
	/// </summary>
	public bool MinusCoin(int minusCoin)
	{
		if(bagData.curBagData.myCoin - minusCoin < 0)
			return false;
		
		bagData.curBagData.myCoin -= minusCoin;
		return true;
	}
	
	public int GetMyCoin()
	{
		return bagData.curBagData.myCoin;
	}
	
	// 현재 사용할 item setting
	// MissionProc 에서 필요한 아티팩트 중 하나를 선택했을 경우 처리
	public void SettingItemForUse(ITEM_INDEX itemIdx)
	{
		// Takes one from stock only when some is held; with zero stock nothing changes and any
		// item already armed stays armed.
		if(bagData.curBagData.itemCnt[(int)itemIdx] > 0)
		{
			bagData.curBagData.itemCnt[(int)itemIdx] -= 1;
			bagData.curBagData.useableItem = (int)itemIdx;
		}
	}
	
	public void SaveBagData()
	{
		// Serializes the current collection class and stores the XML output as a string.
		string serializedString = SaveLoadHelper.SerializeObject(typeof(ProjectZinBagData),bagData);
		// Now we have a string of serialized data, store it using the CreateXML method.
		SaveLoadHelper.CreateXML(fileName, ref serializedString); 	
	}
	
	private void LoadBagData()
	{
		// load XML
		string xmlData = SaveLoadHelper.LoadXML(fileName);
		// Serialize the loaded XML into the data struct
		bagData = (ProjectZinBagData)SaveLoadHelper.DeserializeObject(typeof(ProjectZinBagData),xmlData);
		
		// 2011.09.02 item 아티팩트 하나가 추가 됨
		if(bagData.curBagData.itemCnt.Length != (int)ITEM_INDEX.COUNT)
		{
			// Saves made when ITEM_INDEX had fewer entries get a zero-filled array of the current
			// size, with the old counts copied by index.
			int[] saveItemCnt = new int[(int)ITEM_INDEX.COUNT];
			for(int i=0;i<(int)ITEM_INDEX.COUNT;++i)
				saveItemCnt[i] = 0;
			
			for(int i=0;i<bagData.curBagData.itemCnt.Length;++i)
				saveItemCnt[i] = bagData.curBagData.itemCnt[i];
			
			bagData.curBagData.itemCnt = saveItemCnt;
		}
	}
	
	public int AddAskForReviewCnt()
	{
		bagData.curBagData.askForReviewCheckCnt ++;
		// The counter wraps after 99, so 99 becomes 100 and is then reset to 0.
		if(bagData.curBagData.askForReviewCheckCnt > 99)
			bagData.curBagData.askForReviewCheckCnt = 0;
		Debug.Log(" askForReview cnt : " + bagData.curBagData.askForReviewCheckCnt);
		SaveBagData();
		
		return bagData.curBagData.askForReviewCheckCnt;
	}
	
	public void MinusAskForReviewCnt()
	{
		if(bagData.curBagData.askForReviewCheckCnt > 0)
		{
			bagData.curBagData.askForReviewCheckCnt -= 1 ;
			SaveBagData();
		}
	}
	
	public bool IsAlreadyShowAskForReview()
	{
		return (bagData.curBagData.askForReviewCheckCnt == -1) ? true : false;
	}
	
	
	
	public void ShowedAskForReview()
	{
		// The 2 bonus shuriken are granted only the first time; later calls just save the -1
		// marker again.
		if(bagData.curBagData.askForReviewCheckCnt != -1)
			AddExtraShuriken(2);
		
		bagData.curBagData.askForReviewCheckCnt = -1;
		SaveBagData();
	}
	
	public void AddExtraShuriken(int addShurikenCnt)
	{
		// PlayData.GetAllStarCnt adds these bonus shuriken to the stage star total.
		bagData.curBagData.extraShuriken += addShurikenCnt;
		SaveBagData();
	}
	
	public int GetExtraShuriken()
	{
		return bagData.curBagData.extraShuriken;
	}
	
}
