/*
 * Shows the linked tutorial text when a layer 9 object enters or stays in this trigger, and hides
 * it on exit. Everything is ignored while CharacterManager reports waiting for game start.
 * actionOn keeps ShowOn from repeating on every stay, and with onlyUseExitFunction only the hide
 * on exit runs.
 */
using UnityEngine;

public class TutorialActiveArea : MonoBehaviour {

	private bool		actionOn;
	public	bool		onlyUseExitFunction;
	public	TutorialText tutorialTextScript;

	void OnTriggerEnter(Collider other)
	{
		if(onlyUseExitFunction) return;
		if(CharacterManager.Instance().WaitGameStart()) return;

		if(other.gameObject.layer == 9) // PLAYER LAYER
		{
			if(actionOn == false)
			{
				tutorialTextScript.ShowOn();
			}
			actionOn = true;
		}
	}

	void OnTriggerStay(Collider other)
	{
		if(onlyUseExitFunction) return;
		if(CharacterManager.Instance().WaitGameStart()) return;

		if(other.gameObject.layer == 9) // PLAYER LAYER
		{
			if(actionOn == false)
			{
				tutorialTextScript.ShowOn();
			}
			actionOn = true;
		}
	}

	void OnTriggerExit(Collider other)
	{
		if(CharacterManager.Instance().WaitGameStart()) return;

		if(other.gameObject.layer == 9) // PLAYER LAYER
		{
			actionOn = false;
			tutorialTextScript.HideOn();
		}
	}
}
