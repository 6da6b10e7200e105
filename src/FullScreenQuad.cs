using UnityEngine;

// Creates a mesh matched to the screen that can be used for displaying full-screen image effects.
[ExecuteInEditMode]
[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
public class FullScreenQuad : MonoBehaviour {
	/// <summary>
	/// A quad needs exactly four corners; vertex, color and UV arrays are all sized by this.
	/// </summary>
	private const int NUM_VERTICES = 4;
	
	public Camera renderingCamera;
	private Mesh mesh;
	private Vector3[] meshVertices;
	private Color[] meshColors;
	private Vector2[] meshUVs;

	// Use this for initialization
	void Awake ()
	{
		Build();
	}
	
	// Destroy the mesh when this component is removed/destroyed
	void OnDestroy ()
	{
		if (mesh)
		{
			Destroy(mesh);
		}
	}
	
	// Create the mesh
	// Note that this doesn't need to be built every frame.
	public void Build ()
	{
		// Fresh arrays on every rebuild, so Resize below always writes into arrays of the right
		// length.
		meshVertices = new Vector3[NUM_VERTICES];
		meshColors = new Color[NUM_VERTICES];
		
		// The mesh is created once and reused; OnDestroy frees it, since Unity does not collect
		// meshes made with new Mesh().
		if (mesh == null)
		{
			mesh = new Mesh();
			GetComponent<MeshFilter>().mesh = mesh;
		}
		
		// Set up indices and other mesh data
		Vector3[] meshNormals = new Vector3[0];
		Vector4[] meshTangents = new Vector4[0];
		// Two triangles, 0-1-2 and 0-2-3, share the diagonal from vertex 0 to 2 and cover the
		// whole quad.
		int[] meshIndices = new int[] { 0, 1, 2, 0, 2, 3 };
		
		// Set initial vertex positions
		Resize();
		
		// Create color array. If per-vertex fading is not required, these are left white:
		for (int i = 0; i < NUM_VERTICES; i++)
		{
			// The color of the quad is just white.
			// Replacing these with different colors will
			// tint the screen completely. More advanced effects are possible via shaders.
			meshColors[i] = Color.white;
		}
		
		// This local hides the meshUVs field, so the field always stays null.
		Vector2[] meshUVs = new Vector2[NUM_VERTICES] {
			new Vector2 (0, 1), new Vector2 (1, 1), new Vector2 (1, 0), new Vector2 (0, 0)
		};
		
		// Assign UVs, meshColors, etc to the mesh
		mesh.Clear();
		mesh.vertices = meshVertices;
		mesh.normals = meshNormals;
		mesh.tangents = meshTangents;
		mesh.colors = meshColors;
		mesh.uv = meshUVs;
		mesh.triangles = meshIndices;
	}
	
	// Resize the mesh based on the current resolution.
	public void Resize()
	{
		// Without a camera the vertices stay at their default zero, and the mesh collapses to a
		// point until Resize is called again with one.
		if (renderingCamera != null)
		{
			// Get the screen corners in world space:
			Vector3 halfWidthHeight_TR = renderingCamera.ScreenToWorldPoint(new Vector3(0, Screen.height, 0));
			Vector3 halfWidthHeight_BL = renderingCamera.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0));
			Vector3 halfWidthHeight_BR = renderingCamera.ScreenToWorldPoint(new Vector3(0, 0, 0));
			Vector3 halfWidthHeight_TL = renderingCamera.ScreenToWorldPoint(new Vector3(Screen.width, 0, 0));
			
			// The screen width in world units, halved; with corners at x = -5 and x = 5 this gives
			// 5.
			float halfWidth = (halfWidthHeight_BL.x - halfWidthHeight_TR.x) / 2;
			// Top-left y minus bottom-left y, halved; for an orthographic size of 3 this gives 3.
			float halfHeight = (halfWidthHeight_TR.y - halfWidthHeight_BR.y) / 2;
			
			// Assign new vertex positions
			meshVertices[0] = new Vector3(-halfWidth, halfHeight, 0);
			meshVertices[1] = new Vector3(halfWidth, halfHeight, 0);
			meshVertices[2] = new Vector3(halfWidth, -halfHeight, 0);
			meshVertices[3] = new Vector3(-halfWidth, -halfHeight, 0);
			
			// Reassign the values to the mesh
			mesh.vertices = meshVertices;
		}
	}
}
