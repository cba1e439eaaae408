/*
 * Fades an overlay by running coroutines that write the alpha of the shared material's _Color, and
 * it starts with a fade-in on the first physics step. Each entry point stops all coroutines first,
 * so only one fade runs at a time. A fade-in deactivates the object once alpha passes zero, while
 * a fade-out leaves it showing at its target alpha. Other code reaches it through the static
 * instance set in Start.
 */
using UnityEngine;
using System.Collections;

public class FadeInOutProcess : MonoBehaviour {

	bool onStartFadeIn = true;
	
	void FixedUpdate () 
	{	
		if(onStartFadeIn) 
		{
			onStartFadeIn = false;
			FadeInOn();
		}
	}
	
	public float fadeInOutSpeed = 2;
	
	static FadeInOutProcess s_Instance = null;
	
	public static FadeInOutProcess Instance()
	{
	    return s_Instance;
	}
	
	void Start ()
	{
		s_Instance = this;
		
		Color c = Color.white;
		renderer.sharedMaterial.SetColor("_Color", c);
	}

	public void FadeInOn()
	{
		gameObject.active = true;
			
		StopAllCoroutines();
		StartCoroutine(FadeInProcess(0.01f));
	}
	
	public void FadeOutOn()
	{
		gameObject.active = true;	
			
		StopAllCoroutines();
		StartCoroutine(FadeOutProcess(1, 0.04f));
	}
	
	public void FadeOutHalfOn()
	{
		gameObject.active = true;
		
		StopAllCoroutines();
		StartCoroutine(FadeOutProcess(0.5f, 0.01f));
	}
	
	public void FadeOutCustom(float customAlphaLevel, float speed)
	{
		gameObject.active = true;	
			
		StopAllCoroutines();
		StartCoroutine(FadeOutProcess(customAlphaLevel, speed));
	}
	
	IEnumerator FadeInProcess(float alphaStep)
	{
		Color c = Color.white;
		c.a = renderer.sharedMaterial.GetColor("_Color").a;
		
		while(c.a > 0)  
		{
			// With speed 2 and a step of 0.01, alpha drops by 0.02 per frame, so a fade from 1
			// takes about 50 frames and may end slightly below zero.
			c.a -= fadeInOutSpeed * alphaStep;
			renderer.sharedMaterial.SetColor("_Color", c);
			
			yield return null;
		}
		
		gameObject.active = false;	
		yield return null;
	}
	
	IEnumerator FadeOutProcess(float compareValue, float alphaStep)
	{
		Color c = Color.white;
		
		// Fade-outs always start from fully transparent, not from the current alpha.
		c.a = 0;
		
		while(c.a < compareValue)  
		{
			c.a += fadeInOutSpeed * alphaStep;
			renderer.sharedMaterial.SetColor("_Color", c);
			
			yield return null;
		}
		
		yield return null;
	}
	
	public bool IsFadeOutEnd()
	{
		// FadeOutOn climbs in steps of 0.08 and passes 1. FadeOutHalfOn stops near 0.5, so this
		// check stays false after it.
		return renderer.sharedMaterial.GetColor("_Color").a >= 1.0f;
	}
}
