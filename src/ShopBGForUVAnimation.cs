/*
 * Scrolls a named texture on one of the renderer's materials by uvAnimationRate per second in
 * FixedUpdate, and the offset keeps growing while the renderer is disabled. Start sets any
 * attached AudioSource's volume to SoundManager's effect volume.
 */
using UnityEngine;

public class ShopBGForUVAnimation : MonoBehaviour
{
    public int materialIndex = 0;
    public Vector2 uvAnimationRate = new Vector2(1.0f, 1.0f);

	private Camera camera;

    public string textureName = "_MainTex";
    private Vector2 uvOffset = Vector2.zero;
	// Use this for initialization
	void Start ()
    {
		camera = Camera.mainCamera;

        if(audio)
        {     
            audio.volume = SoundManager.Instance().GetEffectVolume();
        }

    }
	
	void FixedUpdate ()
    {
        uvOffset += (uvAnimationRate * Time.deltaTime);

        if (renderer.enabled)
        {
            renderer.materials[materialIndex].SetTextureOffset(textureName, uvOffset);
        }
	}
}
