/*
 * Builds a single quad mesh for the attached MeshFilter from a size in world units and a pixel
 * rectangle on a texture. Awake creates the mesh once. The public update methods then rewrite
 * vertices or UVs from the current field values, and againMesh rebuilds everything, colors
 * included. The four-entry work arrays are scratch buffers that the Get methods fill in place and
 * return.
 */
using UnityEngine;
public class Flatdraw : MonoBehaviour {
	//variables
	public bool		centerMode;

	public int	useComp;

	private MeshFilter		meshFilter;
	public Vector2	size = Vector2.one;
	public Vector2	texSize = Vector2.one;
	public Rect		texCoord = new Rect(0, 0, 1.0f, 1.0f);
	public Color	vertexColor = Color.white;

	private const int VTX_NUM = 4;
	private Vector3[]	workVertices = new Vector3[] { Vector3.zero, Vector3.zero, Vector3.zero, Vector3.zero};
	private Vector2[]	workUVs = new Vector2[] { Vector2.zero, Vector2.zero, Vector2.zero, Vector2.zero};
	private Color[]		workColors = new Color[] { Color.white, Color.white, Color.white, Color.white};
	/// <summary>
	/// Vertex order is 0 bottom-left, 1 top-left, 2 bottom-right, 3 top-right, so the triangles
	/// 0,1,2 and 2,1,3 split the quad along the 1–2 diagonal.
	/// </summary>
	private int[]		sprTriangles = new int[] {0, 1, 2, 2, 1, 3};

    void Awake () {
		meshFilter = (MeshFilter)GetComponent(typeof(MeshFilter));
		meshFilter.mesh = CreateSpriteMesh();

		transform.localPosition = transform.localPosition;
	}

	//============================================================
	//============================================================
	//----	初期データ入力									----
	public void	reactionData(bool sw){
		// Colors are not rewritten here, so a vertexColor change only shows after againMesh.
		centerMode = sw;
		meshFilter.mesh.vertices	= GetVertices();
		meshFilter.mesh.uv			= GetUVs();
		meshFilter.mesh.RecalculateBounds();
	}
	public void UpdateCenter(bool sw){
		centerMode = sw;
		meshFilter.mesh.vertices = GetVertices();
		meshFilter.mesh.RecalculateBounds();
	}
	public void UpdateUV(){
		meshFilter.mesh.uv = GetUVs();
	}
	public void againMesh(){
		meshFilter.mesh = null;
		meshFilter.mesh = CreateSpriteMesh();
	}
	//==========================================================
	// make mesh
	public Mesh CreateSpriteMesh()
	{
		Mesh mesh			= new Mesh();
		mesh.vertices		= GetVertices();
		mesh.uv				= GetUVs();
		mesh.colors			= GetColors();
		mesh.triangles		= GetTriangles();
		mesh.RecalculateBounds();
		mesh.RecalculateNormals();
		return mesh;
	}

	private Vector3[] GetVertices()
	{
		if(centerMode){
			workVertices[0].x = workVertices[1].x = -size.x / 2;
			workVertices[2].x = workVertices[3].x = size.x / 2;
			workVertices[0].y = workVertices[2].y = -size.y / 2;
			workVertices[1].y = workVertices[3].y = size.y / 2;
		}else{
			// Without centerMode the pivot is the top-left corner, and the quad spans x from 0 to
			// size.x and y from -size.y to 0.
			workVertices[0].x = workVertices[1].x = workVertices[1].y = workVertices[3].y = 0;
			workVertices[2].x = workVertices[3].x = size.x;
			workVertices[0].y = workVertices[2].y = -size.y;
		}
		workVertices[0].z = workVertices[1].z = workVertices[2].z = workVertices[3].z = 0;
		return workVertices;
	}
	private Vector2[] GetUVs()
	{
		float uvx1	= texCoord.xMin / texSize.x;
		float uvx2	= texCoord.xMax / texSize.x;
		// V is flipped so texCoord counts down from the top of the texture. With texSize 256x256
		// and texCoord (0,0,64,32), U runs from 0 to 0.25, and V is 1 on the top vertices 1 and 3
		// and 0.875 on the bottom vertices 0 and 2.
		float uvy1	= 1.0f - texCoord.yMin / texSize.y;
		float uvy2	= 1.0f - texCoord.yMax / texSize.y;

		workUVs[0].x = workUVs[1].x = uvx1;
		workUVs[2].x = workUVs[3].x = uvx2;
		workUVs[0].y = workUVs[2].y = uvy2;
		workUVs[1].y = workUVs[3].y = uvy1;
		return workUVs;
	}

	private Color[] GetColors()
	{
		 workColors[0] = workColors[1] = workColors[2] = workColors[3] = vertexColor;
		return workColors;
	}

	private int[] GetTriangles()
	{
		return sprTriangles;
	}

}
