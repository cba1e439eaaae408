/*
 * On start, picks the floor and wall textures for the current stage from two parallel arrays, then
 * deactivates its own object.
 */
using UnityEngine;

public class ChangeSkin : MonoBehaviour {
	private GameObject round;
	private GameObject wall;
	// Use this for initialization
	private void Start () {
		round = GameObject.Find("round_oct");
		wall = GameObject.Find("wall_oct");
		
		int stage = GameData.CurrentStage;
		// Every 12 stages share one index: stages 1 to 12 give 0, 13 to 24 give 1.
		int idx = (stage-1)/12;

		if (idx < roundTextures.Length) {
			round.renderer.material.SetTexture("_MainTex", roundTextures[idx]);
			wall.renderer.material.SetTexture("_MainTex", wallTextures[idx]);
		}
		else {
			Debug.Log ("Idx Error in ChangeSkin.");
			// Out-of-range stages fall back to index 2, so both arrays need at least three
			// entries.
			round.renderer.material.SetTexture("_MainTex", roundTextures[2]);
			wall.renderer.material.SetTexture("_MainTex", wallTextures[2]);
		}

		gameObject.active = false;
	}

	public Texture[] roundTextures;
	public Texture[] wallTextures;
}
