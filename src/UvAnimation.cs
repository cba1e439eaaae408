/*
 * Scrolls and scales a texture on one renderer material every LateUpdate, with the offset growing
 * by uvAnimationRate per second even while the renderer is disabled. Vertical tiling follows the
 * tiling field, and x stays 1. An attached sound stops when CharacterManager's WaitGameStart() is
 * false and the main camera's far clip distance is below 10.
 */
using UnityEngine;

public class UvAnimation : MonoBehaviour
{
    public int materialIndex = 0;
    public Vector2 uvAnimationRate = new Vector2(1.0f, 0.0f);

	private Camera camera;

    public string textureName = "_MainTex";
	public float tiling = 0.5f;
    private Vector2 uvOffset = Vector2.zero;
	
	private Vector2 tilingVec = new Vector2(1.0f, 0.5f);
	
	// Use this for initialization
	void Start ()
    {
		camera = Camera.mainCamera;

        if(audio)
        {     
            audio.volume = SoundManager.Instance().GetEffectVolume();
        }

    }
	
	void LateUpdate()
    {
        uvOffset += (uvAnimationRate * Time.deltaTime);

        if (renderer.enabled)
        {
			tilingVec.y = tiling;

			renderer.materials[materialIndex].SetTextureScale(textureName, tilingVec);
            renderer.materials[materialIndex].SetTextureOffset(textureName, uvOffset);
        }

        if (audio && (!CharacterManager.Instance().WaitGameStart()))
        {
			if(camera.far < 10.0f)
            {
                audio.Stop();
            }
        }
	}
}
