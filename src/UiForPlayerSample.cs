/*
 * Builds a quad at runtime and redraws it each fixed step as a horizontal fill bar. The quad's
 * right edge and the texture's right UV bound both follow ratio, so the image is cropped rather
 * than squashed.
 */
using UnityEngine;

public class UiForPlayerSample : MonoBehaviour {
	
    private MeshFilter meshFilter;
    private MeshRenderer meshRenderer;
    private Mesh mesh;
	
    private Vector3[] vertices;
    private Vector2[] uvs;
    private Color[] colors;
    private int[] triIndices;
	
    public Material material = null;
    public float width = 0.5f;
    public float ratio = 1f;
	
	/// <summary>
	/// Awake allocates the arrays that Start and UpdateMesh fill, so it has to run before them.
	/// </summary>
	void Awake(){
        vertices = new Vector3[4];
        uvs = new Vector2[4];
		colors = new Color[4];
		triIndices = new int[6];
        
        // These UVs use width, but the first UpdateMesh replaces them with ones based on ratio, so
        // width only matters until then.
        uvs[0] = new Vector2(0.5f, 0.25f);
        uvs[1] = new Vector2(0.5f, 0.5f);
        uvs[2] = new Vector2(0.5f + width, 0.5f);
        uvs[3] = new Vector2(0.5f + width, 0.25f);
        
		for (int i = 0; i < colors.Length; ++i)
            colors[i] = Color.white;
	}
	
	void Start () {
        meshFilter = gameObject.AddComponent<MeshFilter>();
        mesh = meshFilter.mesh;
        
        meshRenderer = gameObject.AddComponent<MeshRenderer>();
		// material must be assigned. The shader is set on the shared material, so it changes for
		// every object that uses it.
		meshRenderer.sharedMaterial = material;
      	meshRenderer.sharedMaterial.shader = Shader.Find("Unlit/Transparent");
        
        vertices[0] = new Vector3(-100, -100, 0);
        vertices[1] = new Vector3(-100,  100, 0);
        vertices[2] = new Vector3( 100,  100, 0);
        vertices[3] = new Vector3( 100, -100, 0);

        // Two triangles, (0,1,2) and (0,2,3), cover the quad from bottom-left clockwise.
        triIndices[0] = 0;
        triIndices[1] = 1;
        triIndices[2] = 2;
    
        triIndices[3] = 0;
        triIndices[4] = 2;
        triIndices[5] = 3;
        
        mesh.vertices = vertices;
        mesh.uv = uvs;
        mesh.colors = colors;
        mesh.triangles = triIndices;
        
        mesh.RecalculateBounds();
	}
	
	void FixedUpdate () {
		UpdateMesh();
	}
	
   void UpdateMesh () {
        // ratio is clamped to 0..1 in place, so out-of-range inspector values are corrected.
        if (ratio < 0)
            ratio = 0;
        if (ratio > 1f)
            ratio = 1f;
        
        float  offsetX = -100;
        
        uvs[0] = new Vector2(0.5f, 0.25f);
        uvs[1] = new Vector2(0.5f, 0.5f);
        
        // The right UV bound moves from 0.5 to 1.0 with ratio; at ratio 0.5 it is 0.75.
        uvs[2] = new Vector2(0.5f + 0.5f*ratio, 0.5f);
        uvs[3] = new Vector2(0.5f + 0.5f*ratio, 0.25f);

        vertices[0] = new Vector3(offsetX               , -100, 0);
        vertices[1] = new Vector3(offsetX               ,  100, 0);
        // The right edge moves from -100 to 100; at ratio 0.5 it is -100 + 100 = 0, half the full
        // 200 width.
        vertices[2] = new Vector3(offsetX + (200 * ratio),  100, 0);
        vertices[3] = new Vector3(offsetX + (200 * ratio), -100, 0);
        
        mesh.vertices = vertices;
        mesh.uv = uvs;
        
        mesh.RecalculateBounds(); 
    }
}
