/*
 * Runs one button press at a time through three flags that must all be set before the press is
 * dispatched. PlayButtonAni sets the start flag, plays a click sound and starts a scale bounce.
 * OnCompleteButtonAni sets the end flag, and SetButtonUpEvnets sets the release flag. Update then
 * clears the flags and passes the GameStateHandler either the button's name or, when bRefObject
 * was true, the object itself. ButtonAniActive and ButtonCheckActive let callers poll the press
 * while it is still running.
 */
using UnityEngine;

public class ButtonUIPickAniMgr : MonoBehaviour {

	private GameObject m_ButtonObject;
	private string		m_ButtonName;
	private bool		m_ButtonAniStart;
	private bool		m_ButtonAniEnd;
	private bool		m_ButtonClickUp;
	private bool		m_bRefObject;

	void Start ()
	{

	}

	void Update ()
	{
		if(m_ButtonObject == null)
		{
			return;
		}

		// The tween end and the release can arrive in either order; dispatch waits for both.
		if(m_ButtonAniEnd && m_ButtonClickUp && m_ButtonAniStart)
		{

			m_ButtonAniStart = false;
			m_ButtonAniEnd	= false;
			m_ButtonClickUp	= false;
			if(!m_bRefObject)
			{
				Singleton<GameStateHandler>.Instance.HandleUIEvents(m_ButtonName);
			}
			else
			{
				Singleton<GameStateHandler>.Instance.HandleUIEvents(m_ButtonObject);
			}
			// Clearing the object makes Update idle and lets the next PlayButtonAni past the busy
			// check below.
			m_ButtonObject	= null;
		}
	}

	public void PlayButtonAni(GameObject button, bool bRefObject)
	{
		if((button.active == false) || (button.renderer.enabled == false))
		{
			return;
		}

		// A second press is ignored while one is still pending.
		if((m_ButtonAniStart == true) &&(m_ButtonObject != null))
		{
			return;
		}


		m_ButtonAniStart= true;
		m_ButtonName	= button.name;

		if(m_ButtonName == "button_back")
		{
			if(SoundManager.Instance())
			{
				SoundManager.Instance().EffectSound().PlayCancelButtonClickSound();
			}
		}
		else if( m_ButtonName != "OpenFeintFadeInOutUI" )
		{
			if(SoundManager.Instance())
			{
				SoundManager.Instance().EffectSound().PlayButtonClickSound();
			}
		}


		if(!bRefObject)
		{
			PlayItweenScaleAni(button, 1.3f, 0.25f, 0.0f, iTween.EaseType.easeOutCirc);
		}
		else
		{
			// With bRefObject no tween plays, so the animation counts as finished at once and only
			// the release is awaited.
			m_ButtonAniEnd = true;
		}

		m_ButtonObject	= button;
		m_bRefObject	= bRefObject;
	
	}

	public void SetButtonUpEvnets(GameObject button)
	{
		// A null button cancels any pending press.
		if(button == null)
		{
			m_ButtonAniStart	= false;
			m_ButtonAniEnd		= false;
			m_ButtonClickUp		= false;
			m_ButtonObject		= null;
			return;
		}

		if((button.active == false) || (button.renderer.enabled == false))
		{
			return;
		}

		m_ButtonClickUp	= true;
	}

	public bool ButtonAniActive()
	{
		if(m_ButtonAniStart == true)
		{
			// True from the press until both the tween end and the release have arrived.
			if((m_ButtonAniEnd == false) ||(m_ButtonClickUp == false))
			{
				return true;
			}
		}
		
		return false;
	}

	public bool ButtonCheckActive()
	{
		if((m_ButtonAniStart == true))
		{	
			if((m_ButtonClickUp == true))
			{
				if((m_ButtonObject.active == false) || (m_ButtonObject.renderer.enabled == false))
				{
					return true;
				}
			}
		}
		
		return false;
	}

	public void OnCompleteButtonAni()
	{
		if(m_ButtonAniStart)
		{
			m_ButtonAniEnd	= true;
		}
	}
	
	public void PlayItweenScaleAni(GameObject MoveObject, float Scale, float time, float delay, iTween.EaseType type)
	{
		// ScaleFrom jumps the button to Scale times its size and eases back. With localScale.x 2
		// and Scale 1.3 it starts at 2.6. ScaleTo targets the saved scale so the button settles at
		// its own size. The completion message goes to the object named MainLoop.
		Vector3 restScale = MoveObject.transform.localScale;
		iTween.ScaleFrom(MoveObject, iTween.Hash("delay", delay, "x", (MoveObject.transform.localScale.x * Scale), "y", (MoveObject.transform.localScale.y * Scale), "time", time, 
												 "easetype", type));

		iTween.ScaleTo(MoveObject, iTween.Hash("delay", delay, "x", restScale.x, "y", restScale.y, "time", time, 
											   "easetype", type, "oncomplete", "OnCompleteButtonAni", "oncompletetarget", GameObject.Find("MainLoop")));
	}	


}
