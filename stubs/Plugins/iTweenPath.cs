// Stands in for iTweenPath (iTween's path component): a named list of nodes that registers itself when
// enabled; GetPath and GetPathReverse copy a registered path's nodes, ClearPath empties the registry.
using System.Collections.Generic;
using UnityEngine;

public class iTweenPath : MonoBehaviour
{
	public string pathName = "";
	public List<Vector3> nodes = new List<Vector3>();

	static readonly List<iTweenPath> s_Paths = new List<iTweenPath>();

	void OnEnable()
	{
		if (!s_Paths.Contains(this))
			s_Paths.Add(this);
	}

	// The name is read at lookup time (the newest registered path of that name wins, case ignored),
	// so a path whose name is set after it was added is still found.
	static iTweenPath Find(string requestedName)
	{
		for (int i = s_Paths.Count - 1; i >= 0; i--)
		{
			iTweenPath p = s_Paths[i];
			if (p && requestedName != null && string.Equals(p.pathName, requestedName, System.StringComparison.OrdinalIgnoreCase))
				return p;
		}
		Debug.Log("No path with that name (" + requestedName + ") exists! Are you sure you wrote it correctly?");
		return null;
	}

	public static Vector3[] GetPath(string requestedName)
	{
		iTweenPath p = Find(requestedName);
		return p == null ? null : p.nodes.ToArray();
	}

	public static Vector3[] GetPathReverse(string requestedName)
	{
		iTweenPath p = Find(requestedName);
		if (p == null)
			return null;
		Vector3[] reversed = p.nodes.ToArray();
		System.Array.Reverse(reversed);
		return reversed;
	}

	public static void ClearPath()
	{
		s_Paths.Clear();
	}
}
