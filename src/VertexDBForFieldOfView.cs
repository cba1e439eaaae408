/*
 * Caches, once at Start, the distinct mesh vertices of every object tagged StaticCollisionObject,
 * MapCollisionObject or DynamicCollisionObject, keyed by the object. Each vertex is scaled by
 * localScale and rotated by localRotation. Static and map vertices are then moved by the object's
 * position, while dynamic ones stay relative so the caller adds the current position. Each tagged
 * object needs a MeshFilter with a shared mesh.
 */
using UnityEngine;
using System.Collections.Generic;

public class VertexDBForFieldOfView : MonoBehaviour {
	public float length = 15.0f;
	
	private Dictionary<GameObject, List<Vector3>> vertexDB = new Dictionary<GameObject, List<Vector3>>();
	
	// Use this for initialization
	void Start () {
		GameObject prefab = GameObject.Find(@"FieldOfView");
		if(!prefab){
			Debug.Log("Your scene doesn't have FieldOfView. Find FieldOfView prefab in Prefab folder and add to your scene. Please check about this.");
		}
		
		CollectPositionListForFieldOfView(@"StaticCollisionObject");
		CollectPositionListForFieldOfView(@"MapCollisionObject");
		CollectPositionListForFieldOfView(@"DynamicCollisionObject");
	}

	void CollectPositionListForFieldOfView(string tagName){
		
		GameObject[] _collisionGomes = GameObject.FindGameObjectsWithTag(tagName);
		foreach (GameObject gameObject in _collisionGomes) {
			
			MeshFilter _collisionMeshFilter = gameObject.GetComponent<MeshFilter>();
			Mesh _mesh = _collisionMeshFilter.sharedMesh;
			Vector3[] _verticies = _mesh.vertices;
			Vector3 _originVertices = gameObject.transform.position;
			List<Vector3> _candidateVertexList = new List<Vector3>();
			
			Vector3 _localScale = gameObject.transform.localScale;
			
			for (int i = 0; i < _verticies.Length; i++) {
				Vector3 _worldPosition = new Vector3(_verticies[i].x * _localScale.x, _verticies[i].y * _localScale.y, _verticies[i].z * _localScale.z);
				Vector3 _afterRotationWorldPos = gameObject.transform.localRotation * _worldPosition;
				
				//Dynamicだったら原点は-Vector3.zero
				if(tagName != @"DynamicCollisionObject"){
					_afterRotationWorldPos += _originVertices; 
				}
				
				// Duplicate positions, such as a corner shared by several faces, are stored once.
				if (!_candidateVertexList.Contains(_afterRotationWorldPos)) {	
					_candidateVertexList.Add(_afterRotationWorldPos);
				}
			}
			
			vertexDB.Add(gameObject, _candidateVertexList);
		}
	}
	
	/// <summary>
	/// Returns a new list on each call so callers may change it; an object not collected at Start
	/// makes the dictionary lookup throw.
	/// </summary>
	public List<Vector3> GetPositionListByGameobject(GameObject collisionObject){
		//これは参照渡しになってるからコピーする必要がある
		return new List<Vector3>(vertexDB[collisionObject]);
	}
}
