/*
 * Guides a tutorial pointer. TouchToCharacter places it beside and above the character and rocks
 * its rotation back and forth. TouchToMove sends it along a named iTween path, and the completion
 * callback reruns the path while the loop count allows. StopTutorial hides the pointer and stops
 * its tweens.
 */
using UnityEngine;

public class TutorialAction : MonoBehaviour {

	private	string	movePathName;
	private int		moveLoopIdx;
	public	int		moveLoopMaxCnt = 2;

	public void TouchToCharacter()
	{

		Vector3 newPos	= CharacterManager.Instance().myTransform.position;
		newPos.x += 2.0f;
		newPos.y = 8.0f;
		newPos.z -= 2.3f;

		transform.position = newPos;
		renderer.enabled = true;

		// Stops the running tweens first so the new tween does not stack on them.
		iTween.Stop(gameObject);
		iTween.RotateTo(gameObject, iTween.Hash("x", 310.3417f, "y", 330.7732f, "z", 168.5079f, "easetype", iTween.EaseType.easeInOutCubic, "looptype", iTween.LoopType.pingPong, "time", 1.0f));
	}

	public void TouchToMove(string pathName)
	{
		Vector3 touchRotation	= new Vector3(310.3417f, 330.7732f, 168.5079f);
		transform.localEulerAngles = touchRotation;

		movePathName = pathName;
		iTween.Stop(gameObject);
		iTween.MoveTo(gameObject, iTween.Hash("path", iTweenPath.GetPath(movePathName), "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none, "time", 3.0f, "delay", 2.0f, "oncomplete", "CompleteTouchToMove", "oncompletetarget", gameObject));
	}

	private void CompleteTouchToMove()
	{
		// The check runs before the increment, so with a max of 2 the path runs three times in
		// total. moveLoopIdx is never reset, so a later TouchToMove runs only once.
		if(moveLoopIdx++ < moveLoopMaxCnt)
		{
			TouchToMove(movePathName);
		}
	}

	public void StopTutorial()
	{
		renderer.enabled = false;
		iTween.Stop(gameObject); 
	}
}
