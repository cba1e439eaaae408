/*
 * On a layer 9 trigger entry, shows the tutorial text and hides this marker. It stops the
 * character and resets its trail only while the marker is still visible. FixedUpdate then waits
 * minTextShowTime before hiding the text and deactivating the object.
 */
using UnityEngine;

public class TutorialActiveQuestionMark : MonoBehaviour {

	public TutorialText tutorialTextScript;
	bool showText;
	float time;
	public float minTextShowTime = 1.0f;

	void OnTriggerEnter(Collider other)
	{
		if(CharacterManager.Instance().WaitGameStart()) return;

		if(other.gameObject.layer == 9) // PLAYER LAYER
		{
			if(renderer.enabled == true)
			{
				CharacterManager.Instance().MoveStopCharacter();
				CharacterManager.Instance().InitTrail();				
			}

			tutorialTextScript.ShowOn();
			renderer.enabled = false;
			showText = true;
		}
	}

	void FixedUpdate()
	{
		if(showText == false)
			return;

		// Counts only after the first entry has set showText.
		time += Time.deltaTime;
		if(time > minTextShowTime)
		{
			tutorialTextScript.HideOn();
			this.gameObject.active = false;
		}
	}
}
