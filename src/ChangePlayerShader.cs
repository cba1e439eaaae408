/*
 * Switches the player's material between a transparent and an outline shader, and pulses the
 * outline colour on chosen channels in a coroutine; StopChangeOutline sets a flag that the running
 * coroutine reads to fade the outline out and then clears.
 */
using UnityEngine;
using System.Collections;

public class ChangePlayerShader : MonoBehaviour {	
	public void SetTransparentShader() {
		renderer.material.shader = Shader.Find ("Transparent/Diffuse");
		Color originalColor;
		originalColor.r = 0.39f;
		originalColor.g = 0.44f;
		originalColor.b = 0.37f;
		originalColor.a = 0.29f;
		renderer.material.SetColor("_Color", originalColor);
	}

	public void SetOriginShader () {
		renderer.material.shader = Shader.Find ("Toon/Basic Outline");

		Color originalColor;
		originalColor.r = 1.0f;
		originalColor.g = 1.0f;
		originalColor.b = 1.0f;
		originalColor.a = 1.0f;
		renderer.material.SetColor("_Color", originalColor);
	}

	public void SetRedShader () {
		renderer.material.SetColor("_OutlineColor", Color.red);
	}

#region IronBody
	public void StartColorToIronBody () {
		StartCoroutine (OutlineChange (true, false, false));
	}
#endregion

	/// <summary>
	/// Only the flagged channels ramp, but hitting the lower bound sets all three channels to 0.2,
	/// and stopping sets all three to zero.
	/// </summary>
	IEnumerator OutlineChange (bool r, bool g, bool b) {
		yield return null;

		float otherColorValue = 1.0f;
		Color color = renderer.material.GetColor ("_OutlineColor");

		bool toZero = true;
		bool loopOn = true;
		float startValue = 0.2f;
		float checkValue = 0.0f;
		// checkValue tracks the total added, so at 0.02 per step the channels rise about 0.2 over
		// roughly ten waits.
		while (checkValue < startValue) {
			yield return new WaitForSeconds (0.01f);
			float speed = changeColorSpeed;
			if (r) color.r += speed;
			if (g) color.g += speed;
			if (b) color.b += speed;
			checkValue += speed;
			renderer.material.SetColor ("_OutlineColor", color);
		}
		
		while (loopOn) {
			yield return new WaitForSeconds (0.01f);
			// A stop request takes this falling branch even mid-rise, dropping 1.5 times faster,
			// 0.03 per step.
			if (toZero || stopChangeOutline) {
				float speed = changeColorSpeed;
				if (stopChangeOutline) {
					speed *= 1.5f;
				}
				if (r) color.r -= speed; 
				if (g) color.g -= speed;
				if (b) color.b -= speed;
				checkValue -= speed;

				if (!stopChangeOutline) {
					// Once checkValue drops under 0.2 the colour is pinned there and the pulse
					// climbs back toward 1.0.
					if (checkValue < startValue) {
						color.r = color.g = color.b = startValue;
						toZero = false;
					}
				}
				else {
					if (checkValue < 0.0f) {
						color.r = 0.0f;
						color.g = 0.0f;
						color.b = 0.0f;
						loopOn = false;
					}
				}
			}
			else {
				if (r) color.r += changeColorSpeed; 
				if (g) color.g += changeColorSpeed;
				if (b) color.b += changeColorSpeed;
				checkValue += changeColorSpeed;
				if (checkValue > 1.0f) {
					if (r) color.r = 1.0f;
					if (g) color.g = 1.0f;
					if (b) color.b = 1.0f;
					toZero = true;
				}
			}
			renderer.material.SetColor ("_OutlineColor", color);
		}

		// Cleared so a later OutlineChange is not stopped at once.
		stopChangeOutline = false;
	}

	public void StopChangeOutline () {
		stopChangeOutline = true;
	}

	bool stopChangeOutline = false;
	float changeColorSpeed = 0.02f;

#region FastShoes
	public void StartColorToFastShoes () {
		StartCoroutine (OutlineChange (false, true, true));
	}
#endregion
}
