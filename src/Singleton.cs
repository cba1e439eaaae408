using UnityEngine;

/// <summary>
/// Plain process-wide singleton, made once with new T() on first use. It is not a MonoBehaviour,
/// so a level load does not destroy it and only its owner pumps its Update.
/// </summary>
public class Singleton<T> where T : class, new()
{
	private static T s_Instance = null;
	
	public static T Instance
	{
		get
		{
			if(s_Instance == null)
			{
				s_Instance = new T();
				Debug.Log("Singleton created : " + typeof(T).Name);
			}
			return s_Instance;
		}
	}
}
