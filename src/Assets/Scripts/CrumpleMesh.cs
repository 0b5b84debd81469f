/*
 * Animates a mesh every frame by offsetting each of its original vertices with 3D Perlin noise
 * that changes with time. The result is written back to the mesh, and its bounds are refreshed.
 */
using UnityEngine;
[System.Serializable]
public class CrumpleMesh : MonoBehaviour
{

    public float scale = 1;
    public float speed = 1;
    public bool recalculateNormals;
    private Vector3[] baseVertices;
    Perlin noise;

    public virtual void Start()
    {
        noise = new Perlin();
    }

    public virtual void Update()
    {
        Mesh mesh = ((MeshFilter)(GetComponent(typeof(MeshFilter)))).mesh;
        if (baseVertices == null)
            baseVertices = mesh.vertices;

        Vector3[] vertices = new Vector3[baseVertices.Length];
        // A different constant phase per axis keeps the x, y and z offsets from moving in step.
        float timeX = Time.time * speed + 0.1365143f;
        float timeY = Time.time * speed + 1.21688f;
        float timeZ = Time.time * speed + 2.5564f;
        for (var i = 0; i < vertices.Length; i++)
        {
            Vector3 vertex = baseVertices[i];
            vertex.x += noise.Noise(timeX + vertex.x, timeX + vertex.y, timeX + vertex.z) * scale;
            vertex.y += noise.Noise(timeY + vertex.x, timeY + vertex.y, timeY + vertex.z) * scale;
            vertex.z += noise.Noise(timeZ + vertex.x, timeZ + vertex.y, timeZ + vertex.z) * scale;

            vertices[i] = vertex;
        }
        mesh.vertices = vertices;
        if (recalculateNormals) mesh.RecalculateNormals();
        // Bounds are recalculated so culling matches the displaced shape.
        mesh.RecalculateBounds();
    }

    public virtual void Main() { }
}
