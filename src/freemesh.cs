/*
 * Builds a mesh from arrays the caller fills in: initComp runs first to cache the MeshFilter and
 * drop its mesh, then each reactionData call moves the work arrays into the mesh and nulls them,
 * so they must be refilled before the next call.
 */
using UnityEngine;

public class freemesh : MonoBehaviour {
	public	int				inMode;
	public	Vector2			texSize		= Vector2.one;
	public	Color			vertexColor	= Color.white;
	private	MeshFilter		meshFilter;
	public	Vector3[]		workVertices;
	public	Vector2[]		workUVs;
	public	Vector2[]		workUVs2;
	public	Color[]			workColors;
	public	int[]			workTriangles;

	public	void	initComp()
	{
		meshFilter		= (MeshFilter)GetComponent(typeof(MeshFilter));
		meshFilter.mesh	= null;
		inMode			= 0;
	}

	public	void	reactionData( int sw )
	{
		// Bit 16 forces a fresh mesh and destroys the old one; otherwise the mesh is cleared first
		// so new triangles never index an old, larger vertex set, and bit 8 recalculates bounds.
		if( (meshFilter.mesh == null) || ( (sw&16) != 0 ) ){
			if( meshFilter.sharedMesh != null ) Destroy( meshFilter.sharedMesh );
			meshFilter.mesh	= CreateFreeMesh();
		}else{
			meshFilter.mesh.Clear();
			meshFilter.mesh.vertices		= workVertices;
			meshFilter.mesh.uv				= workUVs;
			meshFilter.mesh.uv2				= workUVs2;
			meshFilter.mesh.colors			= workColors;
			meshFilter.mesh.triangles		= workTriangles;
			if( (sw&8) != 0 ){
				meshFilter.mesh.RecalculateBounds();
			}
		}
		inMode			= 1;
		workVertices	= null;
		workUVs			= null;
		workUVs2		= null;
		workColors		= null;
		workTriangles	= null;
	}

	// Generate a new custom mesh
	public	Mesh	CreateFreeMesh(){
		Mesh mesh				= new Mesh();
		mesh.vertices			= workVertices;
		mesh.uv					= workUVs;
		mesh.uv2				= workUVs2;
		mesh.colors				= workColors;
		mesh.triangles			= workTriangles;
		mesh.RecalculateBounds();
		mesh.RecalculateNormals();
		return mesh;
	}
}
