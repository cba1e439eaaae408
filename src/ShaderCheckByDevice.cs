/*
 * On devices that report shader level 10 or lower, both character materials switch to the built-in
 * Unlit/Texture shader.
 */
using UnityEngine;

public class ShaderCheckByDevice : MonoBehaviour {

    public Material characterAllSet;
    public Material anotherCharacter;
	// Use this for initialization
	void Start () {
        if (SystemInfo.graphicsShaderLevel <= 10)
        {
            characterAllSet.shader = Shader.Find("Unlit/Texture");
            anotherCharacter.shader = Shader.Find("Unlit/Texture");
        }
	}

}
