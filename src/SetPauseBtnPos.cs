/*
 * Places this object once near the top-right corner, at the markCamera point inset by 0.0396 of
 * the width and a sixteenth of the height, then disables the script.
 */
using UnityEngine;

public class SetPauseBtnPos : MonoBehaviour 
{
    //画面解像度がPC基準に合わせたとき、バグが起きている症状の解決のため
    void Start () 
    {
        // 位置
        GameObject gameUI = GameObject.Find("markCamera");
        
		float width = Screen.width - (Screen.width * 0.039583333f);
		float height =  Screen.height * 0.0625f;
		
		Vector3 posButton = gameUI.camera.ScreenToWorldPoint(new Vector3(width, Screen.height - height, 10.0f));
		
		transform.position = posButton;
       
        enabled = false;
	}
}
