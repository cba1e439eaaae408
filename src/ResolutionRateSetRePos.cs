/*
 * Walks every descendant of this object depth-first, each child before its parent, and passes each
 * one on the UI layer to GameData.RateReposition with the UiCamera camera. The root object itself
 * is never passed.
 */
using UnityEngine;

//Resolutionによる補正をするためのスクリプト
public class ResolutionRateSetRePos : MonoBehaviour
{
   
	void Start ()
	{
	    SetAllChildSearch(gameObject.transform);	
	}
	
	// Update is called once per frame
	void Update ()
	{		
	}
	
	private void SetAllChildSearch(Transform parents)
	{
	    foreach (Transform trans in parents)
        {
            int childCount = trans.childCount;
            
            //子供がいる場合は再帰する
            if (childCount > 0)
            {
               	SetAllChildSearch (trans); 
            }
            
            RateReposition(trans);
        }
	}
	
	private void RateReposition(Transform Trans)
	{
	    if (Trans.gameObject.layer == LayerMask.NameToLayer ("UI"))
	    {            
            // Only under an object named SelectChapterUI are lock and ChapterComplete children
            // left where they are.
            if (gameObject.name == "SelectChapterUI" && Trans.gameObject.name == "lock")
            {
                return;
            }
            
            if (gameObject.name == "SelectChapterUI" && Trans.gameObject.name == "ChapterComplete")
            {
                return;
            }
            
            // Looked up again for every matching transform.
            GameObject cameraObj = GameObject.Find("UiCamera");
            
            GameData.RateReposition(cameraObj.camera, Trans.gameObject);
        }
	}
}
