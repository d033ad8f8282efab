/*
 * Makes a mesh render from both sides. It duplicates every vertex, gives the copies flipped
 * normals, and appends a second set of triangles that index the copies with reversed winding. This
 * runs once at start on the MeshFilter's mesh instance.
 */
using UnityEngine;

public class revertFace : MonoBehaviour
{ 

    // Use this for initialization
	void Start () {
        Mesh mesh = GetComponent<MeshFilter>().mesh;
        Vector3[] vertices = mesh.vertices;
        Vector2[] uv = mesh.uv;
        Vector3[] normals = mesh.normals;

        int numVertices = vertices.Length;

        // Indices 0 to n-1 keep the originals, and n to 2n-1 hold the back-face copies.
        Vector3[] newVertices = new Vector3[numVertices * 2];
        Vector2[] newuv = new Vector2[numVertices * 2];
        Vector3[] newnormals = new Vector3[numVertices * 2];

        for (int i = 0; i < numVertices; i++)
        {
            newVertices[i] = newVertices[i+numVertices] = vertices[i];
            newuv[i] = newuv[i + numVertices] = uv[i];
            newnormals[i] = normals[i]; 
            newnormals[i+numVertices] = -normals[i];    
            }

        int[] triangles = mesh.triangles;
        int numTriangles = triangles.Length;

        int[] newTriangles = new int[numTriangles*2];

        for (int i = 0; i < numTriangles; i += 3)
        {
            newTriangles[i] = triangles[i];
            newTriangles[i+1] = triangles[i+1];
            newTriangles[i+2] = triangles[i+2];

            int j = i + numTriangles;

            // Swapping the last two indices reverses the winding. With 4 vertices, triangle
            // (0,1,2) becomes (4,6,5).
            newTriangles[j] = triangles[i] + numVertices; 
            newTriangles[j+2] = triangles[i + 1] + numVertices;
            newTriangles[j+1] = triangles[i + 2] + numVertices;
        }


        // Vertices are assigned before triangles so that the new indices refer to vertices that
        // already exist.
        mesh.vertices = newVertices;
        mesh.uv = newuv;
        mesh.normals = newnormals;
        mesh.triangles = newTriangles;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
