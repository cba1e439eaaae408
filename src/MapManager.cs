using UnityEngine;


public class MapManager : MonoBehaviour
{
	public MapManager()
	{
	}
	
	private static	MapManager	s_Instance	= null;
	/// <summary>
	/// Returns the cached instance, or else finds one in the scene, or else creates a new
	/// GameObject with this component, calling Start directly each time one is found or created.
	/// </summary>
	public static MapManager Instance()
	{
		if( s_Instance == null )
		{
			s_Instance = FindObjectOfType( typeof(MapManager) ) as MapManager;
			if( s_Instance ) s_Instance.Start();  // Ensure it's initialized for when used by other scripts on the same frame
		}
		
		if( s_Instance == null )
		{
			GameObject	go	= new GameObject("MapManager");
			s_Instance	= go.AddComponent( typeof(MapManager) ) as MapManager;
			s_Instance.Start();
		}

		return s_Instance;
	}

	void OnApplicationQuit()
	{
		// Clearing the cache makes the next Instance call search or create again.
		s_Instance = null;
	}
	
	void Awake()
	{
		useGUILayout = false;
	}
	
	// Use this for initialization
	void Start ()
	{
	}
	
	
	public Collider GetMapCollider()
	{
		return  collider;
	}
	
	public bool IsTouchedMapPosition(Ray ray, ref Vector3 outPos)
	{
		RaycastHit hit;
		bool bIsHit	= collider.Raycast( ray, out hit, 1000.0f );
		
		// A hit above height 0.5 is reported as a miss, but outPos still receives its point.
		if( hit.point.y > 0.5f )
		{
			bIsHit	= false;
		}
		
		outPos	= hit.point;

		return bIsHit;
	}
	
	public bool GetMapHeight(Vector3 targetPosition, ref float height)
	{
		Ray		ray;
		ray		= new Ray();
		
		// Casting down from y = 500 over 1000 units reaches y = -500; height is written even when
		// nothing is hit.
		targetPosition.y	= 500;
	    ray.origin 		= targetPosition;
	    ray.direction 	= Vector3.down;
		
		RaycastHit hit=new RaycastHit();
		bool bIsHit =	collider.Raycast( ray, out hit, 1000.0f );
		height	= hit.point.y;

		return bIsHit;
	}
}
