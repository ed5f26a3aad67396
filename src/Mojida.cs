/*
 * Turns caller-filled vertex, UV, color and triangle arrays into one mesh on the MeshFilter. The
 * order is initComp, then createArray for a quad count, then the caller writes the public work
 * arrays, then reactionData. reactionData builds the mesh and drops the arrays, so createArray
 * must run again before the next build.
 */
using UnityEngine;

public class Mojida : MonoBehaviour {
	//objects
	public int	inMode;
	public int	nowAnc;			//読み込んでいるリソースのアンカー

	public int	wall;			//囲み線の表示、非表示状態
	public float	wsz;				//線の太さ

	private MeshFilter		meshFilter;

	public Vector2	size    = Vector2.one;
	public Vector2	texSize = Vector2.one;

	public Vector3[]	workVertices;
	public Vector2[]	workUVs;
	public Color[]		workColors;
	public int[]		workTriangles;

	public Color	vertexColor	= Color.white;
	public Color	wallColor	= Color.black;

	public float fosx;
	public float fosy;
	public float crsz;

	public float[] linew;

	public void initComp(){
		meshFilter = (MeshFilter)GetComponent(typeof(MeshFilter));
		meshFilter.mesh = null;
		inMode	= 0;
		linew	= new float[20];
		wall	= 0;
	}

	//============================================================
	//----	表示要素数を決定して、配列を作成する			----
	public void createArray(int vol){
		// There are four vertices and six triangle indices per quad: vol 3 gives 12 vertices and
		// 18 indices.
		workVertices	= new Vector3[(vol * 4)];
		workUVs			= new Vector2[(vol * 4)];
		workColors		= new Color[(vol * 4)];
		workTriangles	= new int[(vol * 6)];
	}
	//----	単一文字描画での文字配置パラメータ作成		----
	public void reactionData(int sw){
		// The previous mesh is destroyed before it is replaced, so each rebuild frees the old one.
		if (meshFilter.sharedMesh != null) Destroy(meshFilter.sharedMesh);
		meshFilter.mesh	= null;
		meshFilter.mesh	= CreateSpriteMesh();
		inMode	= 1;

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
