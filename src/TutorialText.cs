/*
 * Slides a tutorial panel in, pauses the game, then lets a tap resume it. ShowOn shows the text
 * and tweens the panel from x 2000 to 480; on completion PauseGame pauses and starts Update's
 * steps. Step 0 counts real time until skipShowTime passes and shows the second image. Step 1
 * waits for a Fire1 release, restores timeScale and slides the panel out through HideOn. HideOn's
 * completion hides every renderer and disables the component.
 */
using UnityEngine;

public class TutorialText : MonoBehaviour {

	#region Public Members

	public GameObject moveParent;

	#endregion


	#region Private Members

	public ExText []	exText;	
	public Renderer		imgRenderer1;
	public Renderer		imgRenderer2;

	public bool			justUseOneTime	= true;
	public float		time			= 1.0f;
	public float		tutorialCheckTime;

	// ACTION
	private float		skipShowTime;
	private bool		skipCheckStart	= false;
	private int			step			= 0;
	private bool		beforeShow		= false;
	private float		pauseTime		= 0f;

	#endregion


	#region Monobehaviour Functions
	
	// Use this for initialization
	void Start ()
	{
		HideText();	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
		#region SHOW
		if(skipCheckStart == true)
		{
			if(step == 0)
			{
				// Real time advances whatever Time.timeScale is. skipShowTime is not set in this
				// class, so with its default of 0 step 1 begins on the first Update after the
				// pause.
				tutorialCheckTime	+= Time.realtimeSinceStartup - pauseTime;
				pauseTime			= Time.realtimeSinceStartup;

				if(tutorialCheckTime > skipShowTime)
				{
					if(imgRenderer2)
					{
						imgRenderer2.enabled = true;
						step = 1;
					}
				}
			}
			else if(step == 1)
			{
				if(Input.GetButtonUp("Fire1"))
				{
					Time.timeScale		= 1.0f;
					skipCheckStart		= false;
					HideOn();
					step = 2;
				}
			}

		}
		#endregion SHOW

	}			
	#endregion


	public void ShowOn()
	{
		// With justUseOneTime the panel shows only once for the life of this component.
		if((justUseOneTime == true) && (beforeShow == true))
		{
			return;
		}

		beforeShow = true;

		// Each exText entry restarts the same slide on moveParent; with no entries nothing is
		// shown, but the component is still enabled.
		for(int i = 0; i < exText.Length; ++i)
		{
			exText[i].renderer.enabled	= true;
			if(imgRenderer1)
			{
				imgRenderer1.enabled = true;
			}

			Transform moveTransform = moveParent.transform;

			moveTransform.position		= new Vector3(2000.0f, moveTransform.position.y, moveTransform.position.z);
			iTween.MoveTo(moveParent, iTween.Hash("x", 480.0f, "time", time, "easetype", iTween.EaseType.easeOutExpo, "oncompletetarget", gameObject, "oncomplete", "PauseGame"));
		
		}
		enabled					= true;
	}

	public void HideOn()
	{
		for(int i = 0; i < exText.Length; ++i)
		{
			// Completion calls EndTutorialText, which hides all renderers and disables this
			// component.
			iTween.MoveTo(moveParent, iTween.Hash("x", -1000.0f, "time", time, "easetype", iTween.EaseType.easeOutExpo, "oncompletetarget", gameObject, "oncomplete", "EndTutorialText"));
		}
	}

	void EndTutorialText()
	{
		HideText();
	}

	void HideText()
	{
		for(int i = 0; i < exText.Length; ++i)
		{
			if(imgRenderer1)
			{
				imgRenderer1.enabled = false;
			}
			if(imgRenderer2)
			{
				imgRenderer2.enabled = false;
			}
			exText[i].renderer.enabled = false;
		}
		enabled = false;
	}

	private void PauseGame()
	{
		ControllerManager.Instance().PauseGame();
		skipCheckStart	= true;
	
		pauseTime		= Time.realtimeSinceStartup;
		step			= 0;
	}

}
