/*
 * Tracks mission progress and coins. Attack and collect events add to the counter that matches the
 * current mission style and open the exit door once it reaches its maximum. Coins are counted
 * under every style. Score and coin totals are read from these counters.
 */
using UnityEngine;
using System.Collections.Generic;

public class MissionInfoProcess : MonoBehaviour {
	
	private static MissionInfoProcess s_Instance = null;
	
	/// <summary>
	/// Lazily finds the scene instance, or creates one on a new GameObject. It calls Start itself
	/// so the coin counts are set before the first event arrives.
	/// </summary>
	public static MissionInfoProcess Instance(){
		if(s_Instance == null){
			s_Instance = FindObjectOfType(typeof(MissionInfoProcess)) as MissionInfoProcess;
			
			if(s_Instance){
				s_Instance.Start();
			}
		}
		
		if( s_Instance == null ){
			GameObject obj = new GameObject("MissionInfoProcess");
			s_Instance = obj.AddComponent(typeof(MissionInfoProcess)) as MissionInfoProcess;
			s_Instance.Start();
		}
		return s_Instance;
	}
	
	/// <summary>
	/// The values index coinCnt, and MAX_COIN_TYPE (3) sets its length.
	/// </summary>
	private enum COINTYPE{
		BRONZE = 0,
		SILVER = 1,
		GOLD =2,
		MAX_COIN_TYPE
	}
	
	private Dictionary<MISSIONSTYLE,OnMissionInfoProcess> missionStyleProcess = null;
	
	delegate void OnMissionInfoProcess();
	
	public enum MISSIONSTYLE{
		DESTROY_TARGET,
		ASSASSINATION_TARGET,
		KILLALL_TARGET,
		GET_ITEM,
		GET_KEY,
		CHECK_TIME,
		NO_CONDITION,
	}
	
	public MISSIONSTYLE missionStyle = MISSIONSTYLE.DESTROY_TARGET;
	
	public bool isOpenExitDoor = false;
	
	public int goldStar2Score;
	public int goldStar3Score; 
	
	public int destroyTargetCnt = 0;
	public int assassinationTargetCnt = 0;
	public int killTargetCnt = 0; 
	public int getItemCnt = 0; 
	
	public float missionLimitTime = 30.0f; 
	
	public int maxDestroyTarget = 2;
	public int maxAssassinationTarget = 1;
	public int maxKillTargetCnt = 2;
	private int[] coinCnt = new int[(int)COINTYPE.MAX_COIN_TYPE];
	public int maxItemCnt = 1;
	
	
	void Start () {
		missionStyleProcess = new Dictionary<MISSIONSTYLE,OnMissionInfoProcess> ();
		
		
		for(int i=0;i < (int)COINTYPE.MAX_COIN_TYPE; i++){
			coinCnt[i] = 0;
		}
	}

	public void AttackProcess(ObjectType.OBJECT_TYPE objType){
		// Only the object type that belongs to the current style counts. For example, with
		// maxDestroyTarget 2, the second DESTROY_TARGET hit opens the door, and later hits stay
		// clamped at 2.
		if(missionStyle == MISSIONSTYLE.DESTROY_TARGET){
			if(objType == ObjectType.OBJECT_TYPE.DESTROY_TARGET){
				destroyTargetCnt++;
				if(destroyTargetCnt >= maxDestroyTarget) {
					destroyTargetCnt = maxDestroyTarget;
					isOpenExitDoor = true;
				}
			}
		}else if(missionStyle == MISSIONSTYLE.ASSASSINATION_TARGET){
			if(objType == ObjectType.OBJECT_TYPE.ASSASSINATION_TARGET){
				assassinationTargetCnt++;
				if(assassinationTargetCnt >= maxAssassinationTarget) {
					assassinationTargetCnt = maxAssassinationTarget;
					isOpenExitDoor = true;
				}
			}
		}else if(missionStyle == MISSIONSTYLE.KILLALL_TARGET){
			if(objType == ObjectType.OBJECT_TYPE.NPC){
				killTargetCnt++;
				if(killTargetCnt >= maxKillTargetCnt) {
					killTargetCnt = maxKillTargetCnt;
					isOpenExitDoor = true;
				}
			}
		}		
	}
	
	public void CollectStuffProcess(ObjectType.OBJECT_TYPE objType){
		if(missionStyle == MISSIONSTYLE.GET_ITEM){
			if(objType == ObjectType.OBJECT_TYPE.ITEM){
				getItemCnt++;
				SetGameUIPos.Instance().AddCnt();
				
				if(getItemCnt >= maxItemCnt) {
					getItemCnt = maxItemCnt;
					isOpenExitDoor = true;
				}
			}
		}else if(missionStyle == MISSIONSTYLE.GET_KEY){
			// A single KEY opens the door; no count is kept.
			if(objType == ObjectType.OBJECT_TYPE.KEY){
				SetGameUIPos.Instance().AddCnt();
				isOpenExitDoor = true;
			}
		}
		
		// Coins count whatever the mission style is.
		if(objType == ObjectType.OBJECT_TYPE.GOLD_COIN){
			AddCoinCnt((int)COINTYPE.GOLD);
		}else if(objType == ObjectType.OBJECT_TYPE.BRONZE_COIN){
			AddCoinCnt((int)COINTYPE.BRONZE);
		}else if(objType == ObjectType.OBJECT_TYPE.SILVER_COIN){
			AddCoinCnt((int)COINTYPE.SILVER);
		}
	}
	
	void AddCoinCnt(int coinIdx){
		coinCnt[coinIdx]++;
	}
	
	/// <summary>
	/// Weighted total: bronze 1, silver 3, gold 5, so 2 bronze, 1 silver and 1 gold give 2 + 3 + 5
	/// = 10.
	/// </summary>
	public int GetCoinCnt(){
		int bronzeCnt = coinCnt[(int)COINTYPE.BRONZE] *1;
		int silverCnt = coinCnt[(int)COINTYPE.SILVER] *3;
		int goldCnt = coinCnt[(int)COINTYPE.GOLD] *5;
		
		return bronzeCnt + silverCnt + goldCnt;
	}
	
	public bool IsOpenExitDoor(){
		// This also writes the field, so a NO_CONDITION mission reads as open from the first call.
		if(missionStyle == MISSIONSTYLE.NO_CONDITION){
			isOpenExitDoor = true;
		}
		
		return isOpenExitDoor;	
	}
	
	public string MessageForWhyDontOpenExitDoor(){
		string message= string.Empty;
		
		// CHECK_TIME and NO_CONDITION have no case and return an empty string.
		switch(missionStyle){
		case MISSIONSTYLE.DESTROY_TARGET:
			message = "You have to destroy all target!";
			break;
		case MISSIONSTYLE.ASSASSINATION_TARGET:
			message = "You have to kill target!";
			break;
		case MISSIONSTYLE.KILLALL_TARGET:
			message = "You have to kill all enemys!";
			break;
		case MISSIONSTYLE.GET_ITEM:
			message = "You have to collect all items!";
			break;
		case MISSIONSTYLE.GET_KEY:
			message = "You have to collect key!";
			break;
		}
		
		return message;
	}
	
	public float GetMissionLimitTime(){
		return missionLimitTime;
	}
	
	public int GetMissionScore(){
		// Stays 1000 for CHECK_TIME and NO_CONDITION. Other styles scale with progress: 2
		// destroyed targets give 200, and 1 collected item gives 500.
		int missionScore = 1000;
		
		switch(missionStyle){
		case MISSIONSTYLE.DESTROY_TARGET:
			missionScore = destroyTargetCnt * 100;
			break;
		case MISSIONSTYLE.ASSASSINATION_TARGET:
			missionScore = assassinationTargetCnt* 1000;
			break;
		case MISSIONSTYLE.KILLALL_TARGET:
			missionScore = killTargetCnt * 100;
			break;
		case MISSIONSTYLE.GET_ITEM:
			missionScore = getItemCnt * 500;
			break;
		case MISSIONSTYLE.GET_KEY:
			missionScore = 1000;
			break;
		}
		
		return missionScore;
	}
}
