/*
 * Shows targeting by setting the renderer's _OutlineColor to red, or back to black.
 */
using UnityEngine;

public class TargetedByPlayer : MonoBehaviour
{
	public void ColorToRed()
	{
		renderer.material.SetColor("_OutlineColor", Color.red);
	}
	
	
	public void ColorToBlack()
	{
		renderer.material.SetColor("_OutlineColor", Color.black);
	}
}
