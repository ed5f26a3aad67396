/*
 * Builds a mesh from element arrays that the caller fills. initComp clears the mesh and sets
 * inMode to 0. createArray stores the element count in ketaVolm and sizes the arrays. reactionData
 * then turns the arrays into the MeshFilter's mesh and sets inMode to 1.
 */
using UnityEngine;

public class Number : MonoBehaviour {
	//objects
	public int	inMode;
	public int	ketaVolm;
	public int	skipVolm;

	public int	nowAnc;			//読み込んでいるリソースのアンカー

	public float[] optbl;
	public float optex;
	public float optey;
	public int optVol;


	private MeshFilter		meshFilter;

	public Vector2	size    = Vector2.one;
	public Vector2	texSize = Vector2.one;

	public Vector3[]	workVertices;
	public Vector2[]	workUVs;
	public Color[]		workColors;
	public int[]		workTriangles;

	public Color	vertexColor	= Color.white;

	public float fosx;
	public float fosy;
	public float crsz;

	public float[] linew;

	public void initComp(){
		meshFilter = (MeshFilter)GetComponent(typeof(MeshFilter));
		meshFilter.mesh = null;
		inMode	= 0;
		linew	= new float[20];
	}

	//============================================================
	//----	モード、表示要素数を決定して、配列を作成する			----
	public void createArray(int vol){
		ketaVolm	= vol;
		// For example, vol 5 gives 20 vertices, UVs and colors and 30 triangle indices.
		workVertices	= new Vector3[(vol * 4)];
		workUVs			= new Vector2[(vol * 4)];
		workColors		= new Color[(vol * 4)];
		workTriangles	= new int[(vol * 6)];
	}
	//----	単一文字描画での文字配置パラメータ作成		----
	public void reactionData(int sw){
		// Destroying the previous shared mesh first keeps each rebuild from leaving an orphaned
		// mesh object.
		if (meshFilter.sharedMesh != null) Destroy(meshFilter.sharedMesh);
		meshFilter.mesh	= null;
		meshFilter.mesh	= CreateSpriteMesh();
		inMode	= 1;

		// The arrays are released after the build, so createArray has to run again before the next
		// reactionData.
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
