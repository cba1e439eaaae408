using UnityEngine;
using System.Collections;

public class ItemBase : MonoBehaviour {
	
	public virtual void InitItem(){}
	
	public virtual void ShowUI(bool show){}
	
	public virtual void ScaleUI(bool scale){}
	
	public virtual void UpdateItem(){}
	
	/// <summary>
	/// size is ignored; this only toggles the object active.
	/// </summary>
	public void SetShowUI(bool show,float size){
		gameObject.active = show;
	}
	
	/// <summary>
	/// Scale up multiplies by size and activates first so the tween can run; scale down goes back to
	/// localScale, so 1.5 gives 1.5x then back to 1x.
	/// </summary>
	public void SetScaleUI(bool scale,Vector3 localScale,float size){
		Hashtable hash = new Hashtable();
		Vector3 targetScale;
		
		if(scale){
			targetScale = localScale*size;
			gameObject.active = true;
		}else{
			targetScale = localScale;
		}
		
		hash.Add("scale",targetScale);
		hash.Add("time",1.0f);
		hash.Add("easetype",iTween.EaseType.easeOutExpo);
		// Subclasses use their private OnComplete to reopen the show and hide cycle.
		hash.Add("oncomplete","OnComplete");
		hash.Add("oncompletetarget",gameObject);
		iTween.ScaleTo(gameObject,hash);
	}
}
