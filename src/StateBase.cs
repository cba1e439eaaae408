/*
 * Base class for game states. The lifecycle hooks are empty virtuals that each state overrides,
 * and the other methods are helpers the states call from their own Update. The pick helpers cast a
 * ray from a camera through the mouse position on Fire1 and compare the nearest hit's name. The
 * animated variants also fetch a ButtonUIPickAniMgr from the object named MainLoop: they play the
 * press animation on button down and hand the object to its release handler on button up. The
 * slide helpers keep the press-start position in fields between frames.
 */
using System;
using System.Collections;
using UnityEngine;

public class StateBase
{
	
	// Use this for initialization
	public virtual void Init()
	{
	}
	
	// Update is called once per frame
	public virtual void Update()
	{
	}
	
	public virtual void FixedUpdate()
	{
	}
	
	public virtual void OnGUI()
	{
	}
	
	public virtual void HandleUIEvents( string Event )
	{
	}
	
	public virtual void HandleUIEvents( GameObject EvenObject )
	{
	}
	
	public virtual void UnInit()
	{
	}
	
	//Scale에 Animation을 주지 않음
	public bool NoAniPickUiObject( Camera cam, string PickName )
	{
		// Returns true only in the frame Fire1 is released while the cursor ray hits, within 1000
		// units, a collider whose object name equals PickName. Press and hold frames return false.
		bool pick = false;
		Ray ray = new Ray();
		RaycastHit hit = new RaycastHit();
		
		bool bReturn = false; 
		
		if ( Input.GetButtonUp("Fire1") )
		{		
			pick = true;
			ray = cam.ScreenPointToRay(Input.mousePosition);		
		}
		
		if ( pick )
		{			
			// Raycast reports only the nearest collider, so anything in front of the named object
			// makes the pick fail.
			if ( Physics.Raycast(ray, out hit, 1000f) )
			{
				if (hit.transform.gameObject.name == PickName )
					bReturn = true;
			}
		}
		
		return bReturn;
	}	
	
	public bool PickUiObject( Camera cam, string PickName )
	{
		// Needs a GameObject named MainLoop that carries ButtonUIPickAniMgr. Over the named
		// object, a press frame plays its animation and returns false, and a release frame returns
		// true after passing the object to SetButtonUpEvnets.
		bool pick = false;
		Ray ray = new Ray();
		RaycastHit hit = new RaycastHit();
		
		GameObject mainLoopObject = GameObject.Find("MainLoop");
		ButtonUIPickAniMgr mButtonPickAni = mainLoopObject.GetComponent<ButtonUIPickAniMgr>();
		
		bool bReturn = false; 
		bool bDown = false;
			
		if ( Input.GetButtonUp("Fire1") || Input.GetButtonDown("Fire1") )
		{		
			// If press and release fall in the same frame, bDown wins and the frame counts as a
			// press, so false is returned.
			if ( Input.GetButtonDown("Fire1") )
				bDown = true;
			
			pick = true;
			ray = cam.ScreenPointToRay(Input.mousePosition);		
		}
		
		if ( pick )
		{			
			if ( Physics.Raycast(ray, out hit, 1000f) )
			{
				if (hit.transform.gameObject.name == PickName )
				{
					if ( !bDown )
					{
						bReturn = true;						
						mButtonPickAni.SetButtonUpEvnets(hit.transform.gameObject);		
					}
					else								
						mButtonPickAni.PlayButtonAni(hit.transform.gameObject, false);					
				}
			}
		}
		
		return bReturn;
	}
	
	
	public bool PickUiObject( Camera cam, ref GameObject Object  )
	{
		// Reacts to whatever the ray hits, not to a fixed name: a press plays the animation with
		// true, and a release forwards the hit object. It returns true only on a release whose
		// ray, limited to 100 units, hits nothing, after calling SetButtonUpEvnets(null).
		bool pick = false;
		Ray ray = new Ray();
		RaycastHit hit = new RaycastHit();
		
		GameObject mainLoopObject = GameObject.Find("MainLoop");
		ButtonUIPickAniMgr mButtonPickAni = mainLoopObject.GetComponent<ButtonUIPickAniMgr>();
		
		bool bReturn = false; 
		bool bDown = false;
		bool bUp = false;
		
		if ( Input.GetButtonUp("Fire1") || Input.GetButtonDown("Fire1") )
		{		
			if ( Input.GetButtonDown("Fire1") )
				bDown = true;
			else if ( Input.GetButtonUp("Fire1") )
				bUp = true;
			
			pick = true;
			ray = cam.ScreenPointToRay(Input.mousePosition);		
		}
		
		if ( pick)
		{			
			if ( Physics.Raycast(ray, out hit, 100f) )
			{
				// pick is set only on press or release, so this test reduces to a release. A frame
				// with both takes the press branch, because bUp is tested only when bDown is
				// false.
				if ( !bDown || bUp )
				{
					mButtonPickAni.SetButtonUpEvnets(hit.transform.gameObject);
				}
				else
				{
					mButtonPickAni.PlayButtonAni(hit.transform.gameObject, true);
				}
				
			}
			else 
			{
				if ( !bDown )
				{
					bReturn = true;			
					mButtonPickAni.SetButtonUpEvnets(null);
					Debug.Log("다른 곳을 찍었다 ");
				}
			}
		}
		
		return bReturn;
	}
	
	public bool PickDownUiObject( Camera cam, string PickName )
	{
		// True in every frame Fire1 is held over the named object, so one press is reported many
		// times.
		bool pick = false;
		Ray ray = new Ray();
		RaycastHit hit = new RaycastHit();
		
		bool bReturn = false; 
		
		if ( Input.GetButton("Fire1") )
		{		
			pick = true;
			ray = cam.ScreenPointToRay(Input.mousePosition);		
		}
		
		if ( pick )
		{			
			if ( Physics.Raycast(ray, out hit, 1000f) )
			{
				if (hit.transform.gameObject.name == PickName )
					bReturn = true;
			}
		}
		
		return bReturn;
	}	

	private float firstX = 0f;
	private float firstY = 0f;

	public bool GetSlidePosX( ref Vector3 PickPos )
	{
		// The press frame only records firstX and returns false. Later held frames return true
		// once the cursor is more than 5 pixels from it. For example, after a press at x=100,
		// x=105 gives false and x=106 gives true with PickPos.x=106. PickPos is zeroed first, so y
		// and z are always 0. If no call happens on the press frame, firstX keeps an older value.
		bool bReturn = false;
		
		PickPos = Vector3.zero;
		
		int touchCount = Input.touchCount;
		
		if ( Input.GetButtonDown("Fire1") )
		{
			firstX = Input.mousePosition.x;
		}
		else if ( Input.GetButton("Fire1") )
		{
			if ( Input.mousePosition.x - firstX > 5f || Input.mousePosition.x - firstX < -5f )
			{
				bReturn = true;
				PickPos.x = Input.mousePosition.x;
			}
		}		
	
		return bReturn;
	}
	
	
	public bool GetSlidePosY( ref Vector3 PickPos )
	{
		// Same scheme as GetSlidePosX on the y axis with a 10 pixel threshold. After a press at
		// y=300, y=289 differs by -11, so the method returns true and sets PickPos.y=289.
		bool bReturn = false;
		
		PickPos = Vector3.zero;
		
		int touchCount = Input.touchCount;
		
		if ( Input.GetButtonDown("Fire1") )
		{
			firstY = Input.mousePosition.y;
		}
		else if ( Input.GetButton("Fire1") )
		{
			if ( Input.mousePosition.y - firstY > 10f || Input.mousePosition.y - firstY < -10f )
			{
				bReturn = true;
				PickPos.y = Input.mousePosition.y;
			}
		}
		
		return bReturn;
	}
	
	public void ShowOpenFeint( bool show )
	{
		// Toggles the direct children of a UI object found by name. It then calls FadeOutCustom
		// when showing and FadeInOn when hiding. Each fade is skipped when FadeInOutProcess has no
		// instance.
		GameObject openFeintObject = GameObject.Find("OpenFeintUI");
		SetChildActive( openFeintObject, show );

		
		if ( show)
		{
			if ( FadeInOutProcess.Instance() )
				FadeInOutProcess.Instance().FadeOutCustom(0.85f, 0.02f);		
		}
		else
		{	
			if ( FadeInOutProcess.Instance() )
				FadeInOutProcess.Instance().FadeInOn();
		}
	}
	
	
	public void SetChildActive( GameObject ParentsObject, bool active )
	{
		// Only direct children are visited, each toggled with its whole subtree. The parent's own
		// active state is left unchanged.
		foreach(Transform child in ParentsObject.transform) 
		{
		    GameObject childGameObject = child.gameObject;
			childGameObject.SetActiveRecursively( active );
		}
	}

	public void SetChildNameActive( string name, GameObject ParentsObject, bool active )
	{
		foreach(Transform child in ParentsObject.transform) 
		{
		    GameObject childGameObject = child.gameObject;
			
			if ( childGameObject.name == name )
				childGameObject.SetActiveRecursively( active );
		}
	}	
	
	public GameObject GetChildNameObject( string name, GameObject ParentsObject )
	{
		foreach(Transform child in ParentsObject.transform) 
		{
		    GameObject childGameObject = child.gameObject;
			
			if ( childGameObject.name == name )
				return childGameObject;
		}
		
		return null;
	}
	
	public void SetChangeTexture( string ObjectName, string TexturePath )
	{
		GameObject changeObj = GameObject.Find( ObjectName );
	
		if ( changeObj == null )
			return;
		
		// Resources.Load returns null when nothing exists at TexturePath, and the as-cast yields
		// null for a non-texture asset. In either case the material's main texture is set to null.
		changeObj.renderer.material.mainTexture = Resources.Load( TexturePath ) as Texture;		
	} 
	
	public void PlayItweenYMoveAni( string name, float Ypos, float time, float delay, iTween.EaseType type )
	{
		GameObject MoveObject = GameObject.Find( name );	
		Hashtable moveAni = new Hashtable();
		moveAni.Add("delay", delay);
		moveAni.Add("y", Ypos);
		moveAni.Add("time", time);
		moveAni.Add("easetype", type);
		
		iTween.MoveTo( MoveObject, moveAni );					
	}
	
	public void PlayItweenXMoveAni( string name, float Xpos, float time, float delay, iTween.EaseType type )
	{
		GameObject MoveObject = GameObject.Find( name );	
		Hashtable moveAni = new Hashtable();
		moveAni.Add("delay", delay);
		moveAni.Add("x", Xpos);
		moveAni.Add("time", time);
		moveAni.Add("easetype", type);
		
		iTween.MoveTo( MoveObject, moveAni );					
	}
	
	public void PlayItweenXMoveAni( GameObject MoveObject, float Xpos, float time, float delay, iTween.EaseType type )
	{
		Hashtable moveAni = new Hashtable();
		moveAni.Add("delay", delay);
		moveAni.Add("x", Xpos);
		moveAni.Add("time", time);
		moveAni.Add("easetype", type);
		
		iTween.MoveTo( MoveObject, moveAni );					
	}
	
	public void PlayItweenXSpeedAni( string name, float Xpos, float speed, float delay, iTween.EaseType type )
	{
		GameObject MoveObject = GameObject.Find( name );	
		Hashtable moveAni = new Hashtable();
		moveAni.Add("delay", delay);
		moveAni.Add("x", Xpos);
		moveAni.Add("speed", speed);
		moveAni.Add("easetype", type);
		
		iTween.MoveTo( MoveObject, moveAni );					
	}
	
	public void PlayItweenYMoveAni( GameObject MoveObject, float Ypos, float time, float delay, iTween.EaseType type )
	{
		Hashtable moveAni = new Hashtable();
		moveAni.Add("delay", delay);
		moveAni.Add("y", Ypos);
		moveAni.Add("time", time);
		moveAni.Add("easetype", type);
		
		iTween.MoveTo( MoveObject, moveAni );					
	}	
	
	public void PlayItweenScaleAni( GameObject MoveObject, float Scale, float time, float delay, iTween.EaseType type )
	{
		// Both tables use the scale read before either tween starts, and only x and y; z is
		// untouched. For example, localScale.x 2 with Scale 1.5 gives 3 for ScaleFrom and 2 for
		// ScaleTo, and both loop.
		Hashtable moveAni = new Hashtable();
		moveAni.Add("delay", delay);
		moveAni.Add("x", MoveObject.transform.localScale.x * Scale );
		moveAni.Add("y", MoveObject.transform.localScale.y * Scale );
		moveAni.Add("time", time);
		moveAni.Add("easetype", type);
		moveAni.Add("looptype", iTween.LoopType.loop );
		
		Hashtable backAni = new Hashtable();
		backAni.Add("delay", delay);
		backAni.Add("x", MoveObject.transform.localScale.x );
		backAni.Add("y", MoveObject.transform.localScale.y );
		backAni.Add("time", time);
		backAni.Add("easetype", type);
		backAni.Add("looptype", iTween.LoopType.loop );
		
		iTween.ScaleFrom( MoveObject, moveAni );
		iTween.ScaleTo( MoveObject, backAni );
	}
}
