using UnityEngine;



public class ObjectAnimationPlayer : MonoBehaviour
{
	public string aniName;
	// Use this for initialization
	void Start ()
	{
		// Runs once on start; the clip named in the inspector must exist on this object's
		// Animation.
		animation.CrossFade(aniName);
	}
}
