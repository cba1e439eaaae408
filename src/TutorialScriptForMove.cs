/*
 * Sequences the move tutorial once the main camera's far plane exceeds 0.5. After the wait, it
 * points at the character. On the first Fire1 release while a character is selected, it plays the
 * path. It stops the tutorial whenever the character is near goalPosition.
 */
using UnityEngine;

public class TutorialScriptForMove : MonoBehaviour {

	public	string movePathName;
	private TutorialAction tutorialAction;
	public	float waitTime = 2.0f;
	/// <summary>
	/// Starting below zero makes the first wait last waitTime plus 0.1 seconds.
	/// </summary>
	private float calcTime = -0.1f;
	private bool waitTutorial = true;
	private bool moveOn = false;
	public	Transform	goalPosition;

	// Use this for initialization
	void Start ()
	{
		tutorialAction = GetComponent<TutorialAction>();
		
	}

	void Update()
	{
		if(Camera.main.far > 0.5f) // VIEW ON
		{
			if(waitTutorial == true)
			{
				calcTime += Time.deltaTime;
				if(calcTime > waitTime)
				{
					waitTutorial = false;
					tutorialAction.TouchToCharacter();
				}
			}
			else
			{
				if((moveOn == false) && (Input.GetButtonUp("Fire1") == true))
				{
					if(CharacterManager.Instance().IsSelectedCharacter() == true)
					{
						moveOn = true;
						tutorialAction.TouchToMove(movePathName);
					}
				}
			
				// A squared distance under 100 means within 10 units; StopTutorial is called every
				// frame while this holds.
				if((CharacterManager.Instance().myTransform.position - goalPosition.position).sqrMagnitude < 100.0f)
				{
					tutorialAction.StopTutorial();
				}	
			}
		}
	}
}
