/*
 * Animates a selection marker that spins and pulses. Its renderer's enabled flag serves as the
 * selected state, and its tint follows the player's sit state.
 */
using UnityEngine;

public class SelectedCharacter : MonoBehaviour {
	bool scaleUp = false;
	public float minScale = 0.285f;
	public float maxScale = 0.305f;
	
	Transform myTransform;
	
	bool isSelected = false;
	
	// Use this for initialization
	void Start () {
		myTransform = transform;
		myTransform.localScale = new Vector3(minScale, minScale, minScale);
		scaleUp = true;
		
		ChangeColor();
	}
	
	void LateUpdate () {
		myTransform.Rotate(Vector3.up * Time.deltaTime * 100.0f);
		if(scaleUp){
			if(myTransform.localScale.x < maxScale){
				// Scale changes by 0.001 per frame in x and z only. With the default values, one
				// sweep from 0.285 to 0.305 takes about 20 frames, whatever the frame rate.
				myTransform.localScale += new Vector3(0.001f, 0.0f, 0.001f);
			}
			else{
				scaleUp = false;
			}
		}
		else{
			if(myTransform.localScale.x > minScale){
				myTransform.localScale -= new Vector3(0.001f, 0.0f, 0.001f);
			}
			else{
				scaleUp = true;
			}
		}
	}
	
	public void Show(){
		renderer.enabled = true;
	}
	
	public void Hide(){
		renderer.enabled = false;
	}
	
	public bool IsSelected(){
		return renderer.enabled;
	}
	
	public void ChangeColor(){
		// A player who is not sitting gives an orange-red tint and a sitting one gives green, both
		// at half alpha.
		if(
			CharacterManager.Instance().IsSitStatePlayer() == false
		){
			Color c;
			c.r = 1; c.g = 0.231f/1; c.b = 0/1; c.a = 0.5f;
			renderer.material.SetColor("_TintColor", c);	
	
			
		}else{
			
			Color c;
			c.r = 0/1; c.g = 1/1; c.b = 0.117f/1; c.a = 0.5f;
			renderer.material.SetColor("_TintColor", c);
		}
		
	}
}
