/*
 * Scene singleton whose TouchBegan starts the game on a held Fire1, calling
 * startCamera.GameStart() at most once, because readyToStart is never set back to true here.
 */
using UnityEngine;

public class UIProcessManager : MonoBehaviour
{
	private static UIProcessManager s_Instance = null;

    public StartCamera startCamera;
		
	private bool readyToStart = true;

    /// <summary>
    /// Finds the scene instance on first use and runs its Start at once; OnApplicationQuit clears
    /// the cache.
    /// </summary>
    public static UIProcessManager Instance()
	{
		if ( s_Instance == null )
		{
			s_Instance = FindObjectOfType( typeof(UIProcessManager) ) as UIProcessManager;
			
			if ( s_Instance )
				s_Instance.Start();
		}
		
		return s_Instance;
	}

  	void OnApplicationQuit()
	{
		s_Instance = null;
    }

    void Start()
    {
        
    }

    public bool TouchBegan(Ray ray)
    {
        // Input is refused while the fade object exists and is active.
        if (FadeInOutProcess.Instance() && (FadeInOutProcess.Instance().gameObject.active == true))
        {
            return false;
        }

        bool pushStartButton = false;

        if ((readyToStart == true) && (Input.GetButton("Fire1") ))
        {
            pushStartButton = true;

            readyToStart = false;

            startCamera.GameStart();
        }



        return pushStartButton;
    }

    public void TouchMoved(Ray ray)
    {
        
    }

    public void TouchEnded(Ray ray)
    {

    }
}
