/*
 * Builds and draws a flat, fan-shaped view area around this object and answers whether a point
 * lies inside it. On each update it gathers nearby tagged collision objects and casts rays toward
 * their stored vertices and along evenly spaced directions. It keeps the nearest hits, orders them
 * by angle from the sector's left edge and turns them into a triangle fan mesh centred on the
 * object. The outline list fieldOfViewVertex is shared state: it is rebuilt in world space, then
 * rewritten into local space by SetVertexPosition, and the IsPositionInFieldOfView queries read it
 * in that local form. Per-object vertex positions come from the VertexDBForFieldOfView component
 * found in Awake.
 */
using UnityEngine;
using System.Collections.Generic;

public class FieldOfView : MonoBehaviour
{
	// Mesh variables
	private MeshFilter meshFilter;
	private MeshRenderer meshRenderer;
	private Mesh mesh;
	/// <summary>
	/// Buffers sized to baseMeshVertexCount; only the first fieldOfViewVertex.Count entries are
	/// live, and the rest sit behind zeroed triangles.
	/// </summary>
	private Vector3[] vertices;
	private Vector2[] uvs;
	private Color[] colors;
	private int[] triIndices;

	public Material material;
	public Shader shader;
	public bool forMobile;

	// Field of view variables
	public float radius = 10.0f;
	/// <summary>
	/// Full opening angle in degrees, centred on forward, with half of it on each side.
	/// </summary>
	public float angle;
	/// <summary>
	/// Number of extra rays cast on each side of forward, between the centre ray and the edges.
	/// </summary>
	public int fieldOfViewDetailLevel = 5;
	/// <summary>
	/// Outline of the view area: world positions while being built, local positions after
	/// SetVertexPosition, starting and ending with the eye position.
	/// </summary>
	private List<Vector3> fieldOfViewVertex = new List<Vector3>();
	private Transform myTransform;
	
	// Applied mesh variables
	public int baseMeshVertexCount = 20;
	/// <summary>
	/// Growth factor applied when the outline has more points than the buffers hold.
	/// </summary>
	public float extendRatioForMeshVertexCount = 1.2f;
	
	// About extend range variables
	public float extendRatioForFindCollisionObjects = 1.5f;
	
	// Vertex db
	private VertexDBForFieldOfView vertexDBForFieldOfView;

	// About collision object
	private GameObject[] staticCollisionObject;
	private GameObject[] dynamicCollisionObject;
	private GameObject[] mapObjects;

	// About viewMode
	public float minHeight = - 0.5f;
	/// <summary>
	/// Local height band: object vertices outside minHeight..maxHeight are ignored when building
	/// the outline.
	/// </summary>
	public float maxHeight =   0.5f;
	/// <summary>
	/// Angular span, in signed degrees with right positive, covered by each object's outer hits;
	/// detail rays inside a span are skipped.
	/// </summary>
	private List<ColInfo> colInfo = new List<ColInfo>();

	// About FPV
	private bool isFirst = true;
	/// <summary>
	/// Recompute only on every Nth frame; zero recomputes on every call.
	/// </summary>
	public int calculateFovMeshPerFrameCount = 3;

	//For optimize
	private List<GameObject> candidateCollisionObject_ = new List<GameObject>();
	/// <summary>
	/// Reused scratch lists so each update does not allocate new ones.
	/// </summary>
	private List<Vector3> collisionPositionList_ = new List<Vector3>();
	private List<Vector3> candidatePositionList_ = new List<Vector3>();
	private List<Vector3> deletePosList_ = new List<Vector3>();


	/// <summary>
	/// Collects the tagged collision objects once, so objects tagged later are not seen, and looks
	/// up the vertex database by object name.
	/// </summary>
	void Awake ()
	{
		useGUILayout = false;

		myTransform = transform;
		
		staticCollisionObject = GameObject.FindGameObjectsWithTag(@"StaticCollisionObject");
		dynamicCollisionObject = GameObject.FindGameObjectsWithTag(@"DynamicCollisionObject");
		mapObjects = GameObject.FindGameObjectsWithTag(@"MapCollisionObject");

		var _prefabForFOV = GameObject.Find(@"VertexDBForFieldOfView");
		if(_prefabForFOV){
			vertexDBForFieldOfView = _prefabForFOV.GetComponent<VertexDBForFieldOfView>();
		}
		else{
			Debug.LogError("Your scene doesn\'t have VertexDBForFieldOfView. Find VertexDBForFieldOfView prefab in Prefab folder, and add to your scene. Please check about this.");
		}
	}
	
	void Start ()
	{
		EachValueCheckBeforeStart();
		
		if (!shader) {
			shader = Shader.Find(@"Unlit/Transparent");
		}

		meshFilter = gameObject.AddComponent(typeof(MeshFilter)) as MeshFilter;
		mesh = meshFilter.mesh;

		meshRenderer = gameObject.AddComponent(typeof(MeshRenderer)) as MeshRenderer;
		// The shader is set on the shared material, so every renderer using that material gets it
		// too.
		meshRenderer.renderer.sharedMaterial = material;
		meshRenderer.renderer.sharedMaterial.shader = shader;

		// The buffers must exist before the first UpdateMesh; all their triangle indices start at
		// 0, so nothing is drawn until the first outline is built.
		CreateMeshInfo();

		mesh.vertices = vertices;
		UpdateMesh();
	}
	
	/// <summary>
	/// Clamps inspector values; it runs on every update so edits made while playing are corrected
	/// too. An angle of 450 becomes 90, while exactly 360 stays.
	/// </summary>
	private void EachValueCheckBeforeStart()
	{
		if (angle < 0.0F) {
			angle = 0.0F;
		}
		else if(angle > 360.0F){
			angle %= 360.0F;
		}

		if (radius < 0.0F) {
			radius = 0.0F;
		}

		if (fieldOfViewDetailLevel < 0) {
			fieldOfViewDetailLevel = 0;
		}
	}

	/// <summary>
	/// The first call always builds the outline; later calls skip when the renderer is off-screen
	/// or when the frame number is not a multiple of calculateFovMeshPerFrameCount, so with 3 only
	/// frames 3, 6, 9 and so on recompute.
	/// </summary>
	void  FixedUpdate ()
	{
		if(!isFirst){
			if(!renderer.isVisible){
				return;
			}
			if(calculateFovMeshPerFrameCount != 0 && Time.frameCount % calculateFovMeshPerFrameCount != 0){
				return;
			}
		}else{
			isFirst = false;	
		}
		
		EachValueCheckBeforeStart();
		
		// Order matters: the outline is built in world space, SetVertexPosition converts it and
		// rebuilds the triangles, then UpdateMesh uploads the buffers.
		UpdateFieldOfViewPolygonProcess();
		SetVertexPosition();
		UpdateMesh();
	}

	/// <summary>
	/// Builds the outline in world space in four stages. First come the outermost visible hits on
	/// each nearby object, then the forward and evenly spaced rays, then both sector edges, and
	/// finally the eye position at both ends to close the fan.
	/// </summary>
	private void UpdateFieldOfViewPolygonProcess()
	{
		colInfo.Clear();
		fieldOfViewVertex.Clear();

		candidateCollisionObject_.Clear();

		FindCandidateCollisionObject(ref candidateCollisionObject_);
		// In mobile mode object-vertex hits are skipped, leaving only the fixed rays.
		if(candidateCollisionObject_.Count != 0 && !forMobile){
			foreach (GameObject collisionObject in candidateCollisionObject_) {
				GetPositionListByGameobject(collisionObject);

				// Dynamic objects' vertices are stored relative to the object, so the current
				// position is added to the copy returned by the database.
				if(collisionObject.tag == @"DynamicCollisionObject"){
					Vector3 _basePosition = collisionObject.transform.position;

					for(int i = 0; i < collisionPositionList_.Count; i++){
						collisionPositionList_[i] += _basePosition;
					}
				}

				candidatePositionList_.Clear();
				
				MakeCandidatePositionByFaceWithEye(ref collisionPositionList_, ref candidatePositionList_, collisionObject);
				// Drops hits that another candidate object blocks.
				MakeValidVertexListByFaceWithEye(ref candidateCollisionObject_, ref candidatePositionList_, collisionObject);
				
				if (candidatePositionList_.Count == 0) {
					continue;
				}

				// Sorting by clockwise angle from the left edge puts the leftmost hit first and
				// the rightmost last; only these two are kept as the object's silhouette.
				candidatePositionList_.Sort(new FieldOfViewHelper.Vector3Sorter( myTransform.position, myTransform.forward, angle, myTransform.up ));

				fieldOfViewVertex.Add(candidatePositionList_[0]);
				fieldOfViewVertex.Add(candidatePositionList_[candidatePositionList_.Count - 1]);
				
				// Check ViewMode
				Vector3 _minPosition = candidatePositionList_[0];
				_minPosition = myTransform.InverseTransformPoint(_minPosition);
				// Heights are flattened so the span angle is measured in the horizontal plane
				// around local up.
				_minPosition.y = 0.0f;
				Vector3 _maxPosition = candidatePositionList_[candidatePositionList_.Count - 1];
				_maxPosition = myTransform.InverseTransformPoint(_maxPosition);
				_maxPosition.y = 0.0f;
				
				// Spans are signed degrees, for example -20 and 35 for an object straddling
				// forward; ColInfo swaps them if they arrive in reverse.
				colInfo.Add(new ColInfo(
								FieldOfViewHelper.ContAngle180(new Vector3(0.0f, 0.0f, 1.0f), _minPosition, Vector3.up), 
								FieldOfViewHelper.ContAngle180(new Vector3(0.0f, 0.0f, 1.0f), _maxPosition, Vector3.up)
								)
							);
			}
		}

		DetailLevelForPolygonProcess(ref candidateCollisionObject_);
		
		// Sorting again merges the object hits and ray hits into one left-to-right order before
		// the edges are added.
		fieldOfViewVertex.Sort(new FieldOfViewHelper.Vector3Sorter( myTransform.position, myTransform.forward, angle, myTransform.up ));

		// The left edge goes to index 0; the right edge uses the count after that insert, so it
		// lands at the end.
		AddFOVSidePosition(ref candidateCollisionObject_, ref fieldOfViewVertex, -angle * 0.5f, 0);
		AddFOVSidePosition(ref candidateCollisionObject_, ref fieldOfViewVertex, angle * 0.5f, fieldOfViewVertex.Count);
		
		// The eye position at both ends becomes the local origin, so vertex 0 is the fan's centre.
		fieldOfViewVertex.Insert(0, myTransform.position);
		fieldOfViewVertex.Insert(fieldOfViewVertex.Count, myTransform.position);
	}

	void GetPositionListByGameobject(GameObject collisionObject){
		collisionPositionList_ = vertexDBForFieldOfView.GetPositionListByGameobject(collisionObject);
	}

	/// <summary>
	/// For each stored vertex inside the height band, projects it onto the eye's horizontal plane
	/// and casts a ray at it against this object's collider only. The hit point, which may lie
	/// nearer than the vertex, is kept if it is within radius and inside the sector.
	/// </summary>
	private void MakeCandidatePositionByFaceWithEye(ref List<Vector3> collisionPositionList, ref List<Vector3> candidatePositionList, GameObject collisionObject)
	{
		Vector3 _candidatePos = new Vector3();

		RaycastHit _hitInfo;
		Ray _ray = new Ray();
		_ray.origin = myTransform.position;

		foreach (Vector3 position in collisionPositionList) {
			_candidatePos = position;
			_candidatePos = myTransform.InverseTransformPoint(_candidatePos);
			if(_candidatePos.y < minHeight || _candidatePos.y > maxHeight){
				continue;
			}
			_candidatePos.y = 0.0F;
			_candidatePos = myTransform.TransformPoint(_candidatePos);
			
			_ray.direction = _candidatePos - _ray.origin;
			if(collisionObject.collider.Raycast(_ray, out _hitInfo, radius)){
				if (!IsInSector(_hitInfo.point, radius, angle)) {
					continue;
				}
				candidatePositionList.Add(_hitInfo.point);
			}
		}
	}

	/// <summary>
	/// Removes a candidate when the ray toward it hits any other candidate object closer than the
	/// candidate itself. Removals are collected first because the list cannot change while it is
	/// being iterated.
	/// </summary>
	private void MakeValidVertexListByFaceWithEye(ref List<GameObject> candidateCollisionObject, ref List<Vector3> candidatePositionList, GameObject collisionObject)
	{
		deletePosList_.Clear();
		
		Ray _ray = new Ray();
		_ray.origin = myTransform.position;

		RaycastHit hitInfo;
		foreach (Vector3 position in candidatePositionList) {
			_ray.direction = position - _ray.origin;

			foreach (GameObject checkCollisionObject in candidateCollisionObject) {
				if (collisionObject != checkCollisionObject) {
					if (checkCollisionObject.collider.Raycast(_ray, out hitInfo, radius)) {
						float _hitPosSqrMag = (hitInfo.point - myTransform.position).sqrMagnitude;
						float _candidatePosSqrMag = (position - myTransform.position).sqrMagnitude;
						if (_hitPosSqrMag < _candidatePosSqrMag) {
							deletePosList_.Add(position);
						}
					}
				}
			}
		}

		foreach (Vector3 deletePos in deletePosList_) {
			candidatePositionList.Remove(deletePos);
		}
	}

	/// <summary>
	/// Squared distances are compared, so the limit is squared: radius 10 and ratio 1.5 give 225,
	/// meaning pivots within 15 units. Map objects are added regardless of distance.
	/// </summary>
	private void FindCandidateCollisionObject(ref List<GameObject> candidateCollisionObject)
	{
		float maxDistance = radius * extendRatioForFindCollisionObjects * (radius * extendRatioForFindCollisionObjects);
		
		FindCollisionObject(ref candidateCollisionObject, maxDistance, ref staticCollisionObject);
		FindCollisionObject(ref candidateCollisionObject, maxDistance, ref dynamicCollisionObject);

		foreach (GameObject mapobj in mapObjects) {
			candidateCollisionObject.Add(mapobj);
		}
	}
	
	/// <summary>
	/// Distance is measured to each object's pivot, not to its nearest surface.
	/// </summary>
	private void FindCollisionObject(ref List<GameObject> candidateCollisionObject, float maxDistance, ref GameObject[] collisionObjects)
	{
		if (collisionObjects.Length == 0) {
			return;
		}

		foreach (GameObject collisionObject in collisionObjects) {
			if ((collisionObject.transform.position - myTransform.position).sqrMagnitude > maxDistance) {
				continue;
			}
			candidateCollisionObject.Add(collisionObject);
		}
	}

	/// <summary>
	/// Casts the forward ray plus fieldOfViewDetailLevel rays on each side, spaced so they stop
	/// short of the edges. With angle 90 and level 5 the step is 7.5, giving rays at ±7.5 to ±37.5
	/// degrees and leaving ±45 to AddFOVSidePosition.
	/// </summary>
	private void DetailLevelForPolygonProcess(ref List<GameObject> candidateCollisionObject)
	{
		Ray _ray = new Ray(myTransform.position, myTransform.forward);
		MakeDetailLevelLine(ref candidateCollisionObject, _ray, 0.0f);
		
		float _baseAngle = -angle * 0.5f / (fieldOfViewDetailLevel + 1);
		
		MakeDetailLevelLine(ref candidateCollisionObject, _ray, _baseAngle);
		MakeDetailLevelLine(ref candidateCollisionObject, _ray, -_baseAngle);
	}

	/// <summary>
	/// Zero means the single forward ray; any other value is the step between rays, and negative
	/// steps rotate left about up.
	/// </summary>
	private void MakeDetailLevelLine(ref List<GameObject> candidateCollisionObject, Ray ray, float detailAngle)
	{		
		Vector3 candidatePos = new Vector3();
		
		if (detailAngle == 0.0f) {
			candidatePos = ray.origin + ray.direction.normalized * radius;
			
			GetCloseHitPositionInCollisionObject(ref candidateCollisionObject, ref candidatePos, ray);

			fieldOfViewVertex.Add(candidatePos);			
		} else {
			bool _no = false;
			
			for (int i = 0; i < fieldOfViewDetailLevel; i++) {
				float go = detailAngle * (i + 1);
				
				// A ray whose angle lies strictly inside an object's recorded span is skipped,
				// since that object's outer hits already outline it.
				for (int idx = 0; idx < colInfo.Count; idx++) {
					if (go > colInfo[idx].minAngle) {
						if (go < colInfo[idx].maxAngle) {
							_no = true;
							break;
						}
					}
				}
				
				if (_no) {
					_no = false;
					continue;
				}

				Quaternion rotationQuaternion = Quaternion.AngleAxis(detailAngle * (i + 1), myTransform.up);
				ray.direction = rotationQuaternion * myTransform.forward;

				// Starts at the rim; the nearest hit, if any, replaces it.
				candidatePos = ray.origin + ray.direction.normalized * radius;
				GetCloseHitPositionInCollisionObject(ref candidateCollisionObject, ref candidatePos, ray);

				fieldOfViewVertex.Add(candidatePos);
			}
		}
	}
	
	/// <summary>
	/// Reallocates all buffers at baseMeshVertexCount, since a fan of n vertices needs n - 2
	/// triangles. Vertex 0, the centre, gets UV 0,0 and every other vertex gets 1,1.
	/// </summary>
	private void CreateMeshInfo()
	{
		vertices = new Vector3[baseMeshVertexCount];
		uvs = new Vector2[baseMeshVertexCount];
		colors = new Color[baseMeshVertexCount];
		triIndices = new int[(baseMeshVertexCount - 2) * 3];
		
		uvs[0] = new Vector2(0.0f, 0.0f);
		for (int i = 1; i < uvs.Length; i++) {
			uvs[i] = new Vector2(1.0f, 1.0f);
		}
		
		for (int i = 0; i < colors.Length; i++) {
			colors[i] = Color.white;
		}
	}
	
	/// <summary>
	/// Uploads the whole buffers each time; RecalculateBounds keeps the bounds used for culling
	/// matched to the new shape.
	/// </summary>
	private void UpdateMesh()
	{
		mesh.vertices = vertices;
		mesh.uv = uvs;
		mesh.colors = colors;
		mesh.triangles = triIndices;
		
	    mesh.RecalculateBounds();
	}

	/// <summary>
	/// Converts the outline to local space in place, so later IsPositionInFieldOfView calls compare
	/// local points, and writes it into the vertex buffer flattened to y 0. Triangles fan from
	/// vertex 0: for 6 vertices they run from (0,1,2) to (0,4,5), using 12 indices. The remaining
	/// index slots are zeroed so leftover vertices are not drawn.
	/// </summary>
	void SetVertexPosition()
	{
		if(fieldOfViewVertex.Count < 3){
			return;
		}
		

		// Grows with headroom: 25 vertices against a capacity of 20 gives (int)(25 * 1.2) = 30.
		if(baseMeshVertexCount < fieldOfViewVertex.Count){
			baseMeshVertexCount = (int)(fieldOfViewVertex.Count * extendRatioForMeshVertexCount);
			CreateMeshInfo();
		}

		for (int i = 0; i < fieldOfViewVertex.Count; i++) {
			fieldOfViewVertex[i] = vertices[i] = myTransform.InverseTransformPoint(fieldOfViewVertex[i]);
			
			vertices[i].y = 0.0f;
		}
		
		int _triIndex = 1;
		int _colorMaxIdx = (fieldOfViewVertex.Count - 2) * 3;
		
		for (int i = 0; i < _colorMaxIdx; i += 3) {

			triIndices[i] = 0;
			triIndices[i + 1] = _triIndex;
			triIndices[i + 2] = _triIndex + 1;

			_triIndex++;
		}
		
		for(int i = _colorMaxIdx; i < (baseMeshVertexCount - 2) * 3; i +=3){
			triIndices[i] = triIndices[i + 1] = triIndices[i + 2] = 0;
		}
	}

	/// <summary>
	/// Casts along the edge at halfAngle from forward and inserts the nearest hit, or the rim
	/// point, at insertListPos.
	/// </summary>
	private void AddFOVSidePosition(ref List<GameObject> collisionObjectList, ref List<Vector3> candidatePositionList, float halfAngle, int insertListPos)
	{
		Quaternion rotationQuaternion = Quaternion.AngleAxis(halfAngle, myTransform.up);
		Vector3 rotForward = rotationQuaternion * myTransform.forward;
		Ray ray = new Ray(myTransform.position, rotForward);
		
		Vector3 candidatePos = new Vector3();
		GetCloseHitPositionInCollisionObject(ref collisionObjectList, ref candidatePos, ray);

		candidatePositionList.Insert(insertListPos, candidatePos);
	}

	/// <summary>
	/// Keeps the closest hit among all listed colliders within radius; with no hit, the position
	/// becomes the rim point along the ray. Returns whether anything was hit.
	/// </summary>
	private bool GetCloseHitPositionInCollisionObject(ref List<GameObject> collisionObjectList, ref Vector3 candidatePos, Ray ray)
	{
		bool isNotNullHitPos = false;
		
		float basePosSqrMag =  radius * radius;
		float hitPosSqrMag = basePosSqrMag;
		
		Vector3 getCandidatePos;
		
		RaycastHit hitInfo;
		
		foreach (GameObject collisionObject in collisionObjectList) {
			
			if (collisionObject.collider.Raycast(ray, out hitInfo, radius)) {
				isNotNullHitPos = true;
				getCandidatePos = hitInfo.point;
				hitPosSqrMag = (hitInfo.point - myTransform.position).sqrMagnitude;
				if (hitPosSqrMag < basePosSqrMag) {
					basePosSqrMag = hitPosSqrMag;
					candidatePos = getCandidatePos;
				}
			}
		}
		
		if (isNotNullHitPos == false) {
			candidatePos = myTransform.position + ray.direction * radius;
		}
		
		return isNotNullHitPos;
	}
	
	private bool IsRayCollisionByObject(ref GameObject[] objectList, Vector3 position)
	{
		return IsRayCollisionByObject(ref objectList, position, myTransform.position.y);
	}

	/// <summary>
	/// Tests whether any listed collider within radius lies between a base point and position. The
	/// base is the eye position with its height replaced by baseHeight; the overload without
	/// baseHeight uses the eye's own height.
	/// </summary>
	private bool IsRayCollisionByObject(ref GameObject[] objectList, Vector3 position, float baseHeight)
	{
		Vector3 _basePos = myTransform.position;
		_basePos.y = baseHeight;
		
		Ray ray = new Ray(_basePos, position - _basePos);

		Debug.DrawLine(_basePos, (position - _basePos) * 1000.0f);
		
		if (objectList.Length > 0) {

			RaycastHit hitInfo;
			
			foreach (GameObject collisionObject in objectList) {
				
				if (collisionObject.collider.Raycast(ray, out hitInfo, radius)) {

					if ((hitInfo.point - _basePos).sqrMagnitude < (position - _basePos).sqrMagnitude) {
						return true;
					}
				}
			}
		}

		return false;
	}
	
	/// <summary>
	/// Even-odd ray casting on the x/z plane. A closing copy of the first vertex is appended to vList
	/// for the walk and removed again, so the caller's list keeps its length.
	/// </summary>
	private bool IsInPolygon(Vector3 pos, List<Vector3> vList)
	{
		int i, j = 0;
		int n = vList.Count;
		
		if (n < 3) {
			return false;
		}
		
		vList.Add(vList[0]);
		
		for (i = 0; i < n; ++i) {
			if (vList[i].z <= pos.z && vList[i + 1].z > pos.z || vList[i].z > pos.z && vList[i + 1].z <= pos.z) {
				
				// vt is the fraction along the edge where its z equals pos.z; the crossing
				// condition guarantees the two z values differ, so the division is defined.
				float vt = (pos.z - vList[i].z) / (vList[i + 1].z - vList[i].z);
				
				if (pos.x < vList[i].x + vt * (vList[i + 1].x - vList[i].x)) {
					++j;
				}
			}
		}
		
		vList.RemoveAt(n);
		return (j & 1) == 1;
	}

	/// <summary>
	/// Distance is tested in 3D before flattening. The angle from local forward is doubled so it
	/// compares against the full opening: a point 30 degrees off forward gives 60, which is inside
	/// a 90-degree sector.
	/// </summary>
	public bool IsInSector(Vector3 position, float radius_, float angle_)
	{
		position = myTransform.InverseTransformPoint(position);
		
		if (position.sqrMagnitude > radius_ * radius_) {
			return false;
		}
		
		position.y = 0.0F;
		Vector3 targetDir = position;

		float _angle = Vector3.Angle(targetDir, new Vector3(0.0f, 0.0f, 1.0f)) * 2;

		if (_angle < angle_) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Angular span of one object's outline, ordered so that minAngle is not above maxAngle.
	/// </summary>
	struct ColInfo
	{
		public ColInfo(float min, float max)
		{
			if (min > max) {
				float temp = max;
				max = min;
				min = temp;
			}
			
			minAngle = min;
			maxAngle = max;
		}
		
		public float minAngle;
		public float maxAngle;
	}
	
	public void SetTexture(Texture texture_)
	{

	}
	
	/// <summary>
	/// A point is inside when it falls within the last computed outline on the local x/z plane and
	/// is not blocked by any static, dynamic or map object, checked in that order. Because the
	/// outline comes from the last recompute, it may lag the object by a few frames.
	/// </summary>
	public bool IsPositionInFieldOfView(Vector3 position)
	{
		Vector3 localPos = myTransform.InverseTransformPoint(position);
		
		bool _isFOV = IsInPolygon(localPos, fieldOfViewVertex);

		if (_isFOV) {

			if (IsRayCollisionByObject(ref staticCollisionObject, position)) {
				return false;
			}

			if (IsRayCollisionByObject(ref dynamicCollisionObject, position)) {
				return false;
			}
			
			if (IsRayCollisionByObject(ref mapObjects, position)) {
				return false;
			}
		}

		return _isFOV;
	}
	
	/// <summary>
	/// Same test, but the occlusion rays start at height checkHeight instead of the eye's height.
	/// </summary>
	public bool IsPositionInFieldOfView(Vector3 position, float checkHeight)
	{
		Vector3 localPos = myTransform.InverseTransformPoint(position);
		
		bool _isFOV = IsInPolygon(localPos, fieldOfViewVertex);
		
		if (_isFOV) {
			
			if (IsRayCollisionByObject(ref staticCollisionObject, position, checkHeight)) {
				return false;
			}
			
			if (IsRayCollisionByObject(ref dynamicCollisionObject, position, checkHeight)) {
				return false;
			}
			
			if (IsRayCollisionByObject(ref mapObjects, position, checkHeight)) {
				return false;
			}
		}
		
		return _isFOV;
	}

	// ViewMode
	public bool IsPositionInFieldOfView(Vector3 position, float minHeight, float maxHeight)
	{
		// Rejects points outside the local height band given here, which shadows the fields of the
		// same names, before running the usual test.
		Vector3 localPos = myTransform.InverseTransformPoint(position);
		
		if (localPos.y < minHeight) {
			return false;
		}
		
		if (localPos.y > maxHeight) {
			return false;
		}
		
		return IsPositionInFieldOfView(position);
	}
}
