/*
 * Builds a mesh with a fixed 16 vertices. initComp clears the MeshFilter and allocates the vertex,
 * UV and color arrays. The caller supplies positions, UVs and the triangle array before
 * reactionData turns them into the mesh and drops the arrays.
 */
using UnityEngine;
//=====================================================
public class Varwin : MonoBehaviour {

	private MeshFilter		meshFilter;

	public Vector3[]	workVertices;
	public Vector2[]	workUVs;
	public Color[]		workColors;
	public int[]		workTriangles;

	public Color	vertexColor	= Color.white;

	public void initComp(){
		meshFilter = (MeshFilter)GetComponent(typeof(MeshFilter));
		meshFilter.mesh = null;
		createArray();
	}
	private void createArray(){
		// workTriangles is not allocated here, so its size is set by whoever fills it.
		workVertices	= new Vector3[16];
		workUVs			= new Vector2[16];
		workColors		= new Color[16];

		int cnt = 0;
		for( ; cnt < 16;cnt++){
			// vertexColor is read at allocation time, so a later change applies only after
			// initComp runs again.
			workColors[cnt]	= vertexColor;
		}
	}
	//----	単一文字描画での文字配置パラメータ作成		----
	public void reactionData(int sw){
		if (meshFilter.sharedMesh != null) Destroy(meshFilter.sharedMesh);
		meshFilter.mesh	= null;
		meshFilter.mesh	= CreateSpriteMesh();

		workVertices = null;
		workUVs = null;
		workColors = null;
		workTriangles = null;
	}
	//==========================================================
	// make mesh(モード別に登録されたデータ配列からメッシュを作成して、レンダラーに登録する)
	public Mesh CreateSpriteMesh(){
		Mesh mesh			= new Mesh();
		mesh.vertices		= workVertices;
		mesh.uv				= workUVs;
		mesh.colors			= workColors;
		mesh.triangles		= workTriangles;
		mesh.RecalculateBounds();
		mesh.RecalculateNormals();
		return mesh;
	}
}
