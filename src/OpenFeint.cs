using UnityEngine;

/// <summary>
/// Dummy OpenFeint singleton that makes the OpenFeint gameobject persistent.
/// OpenFeint only keep the first gameobject it gets a connection to OF up, and
/// if that gameobject is destoyed, the connection is closed, this class is here
/// to make sure the OpenFeint gameobject is not destoyed accidently -- e.g. when
/// loading a new scene.
/// </summary>
public class OpenFeint : MonoBehaviour {
	
	// Singleton instance. Use this to call non-static methods.
	private static OpenFeint s_Instance = null;

	/// <summary>
	/// Called when the behaviour is created. Destroys the game object to which this behaviour is attached in case another OpenFeint instance already exists.
	/// </summary>
	private void Awake()
	{
		// Unity's bool test on an object is also false once that object has been destroyed, so a
		// destroyed earlier instance lets this one stay.
		if (s_Instance)
		{
			// This removes the whole duplicate GameObject, not just this component.
			Destroy(gameObject);
		}
	}

    /// <summary>
    /// Called on the first frame. Makes sure the OpenFeint instance is not removed when switching scene.
    /// </summary>
    private void Start() 
	{
		// The instance is registered only here, so the duplicate check in Awake sees only objects
		// whose Start has already run.
		s_Instance = this;
		
		// Keep this GameObject alive between scene loads
		DontDestroyOnLoad(gameObject);
    }
}
