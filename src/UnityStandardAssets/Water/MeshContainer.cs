/*
 * Holds a mesh together with working copies of its vertex and normal arrays. Because Mesh.vertices
 * and Mesh.normals return copies, edits to these arrays reach the mesh only when Update assigns
 * them back.
 */
using UnityEngine;

namespace UnityStandardAssets.Water
{
    public class MeshContainer
    {
        public Mesh mesh;
        public Vector3[] vertices;
        public Vector3[] normals;

        public MeshContainer(Mesh m)
        {
            mesh = m;
            vertices = m.vertices;
            normals = m.normals;
        }

        public void Update()
        {
            mesh.vertices = vertices;
            mesh.normals = normals;
        }
    }
}
