/*
 * Checks the current date in Awake and logs and calls Application.Quit when the year, the month or
 * the day falls outside a fixed window.
 */
using UnityEngine;

public class LimitForExecute : MonoBehaviour {
	
	
	void Awake () {
		Debug.Log("Year : " + System.DateTime.Now.Year);
		Debug.Log("Month : " + System.DateTime.Now.Month);
		Debug.Log("Day : " + System.DateTime.Now.Day);
		
		int year = System.DateTime.Now.Year;
		int month = System.DateTime.Now.Month;
		int day = System.DateTime.Now.Day;
		
		if(year != 2012 ) {
			Debug.Log("Year problem "+ year);
			Application.Quit();	
		}
		// Each check runs even after an earlier one has failed, so one launch can log several
		// problems.
		if(month < 2 || month > 3 ) {
			Debug.Log("Month problem "+ month);
			Application.Quit();	
		}
		
		if(month == 2	 && day < 28){
			Debug.Log("Day problem "+ month + "/" + day);
			Application.Quit();	
		}
		if(month == 3 && day > 6){
			Debug.Log("Day problem "+ month + "/" + day);
			Application.Quit();	
		}
	}
}
