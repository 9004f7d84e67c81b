// Stand-in for the Unity engine: only the members the game calls (see README).
namespace UnityEngine
{
    // The arrays are handed out and taken in as copies, as in Unity.
    public sealed class Mesh : Object
    {
        internal MeshFilter owner;   // the filter whose .mesh made or took this mesh
        Vector3[] m_Vertices = new Vector3[0];
        Vector2[] m_Uv = new Vector2[0];
        int[] m_Triangles = new int[0];

        public Vector3[] vertices { get { return (Vector3[])m_Vertices.Clone(); } set { m_Vertices = (Vector3[])value.Clone(); } }
        public Vector2[] uv { get { return (Vector2[])m_Uv.Clone(); } set { m_Uv = (Vector2[])value.Clone(); } }
        public int[] triangles { get { return (int[])m_Triangles.Clone(); } set { m_Triangles = (int[])value.Clone(); } }

        internal Mesh Copy()
        {
            Mesh m = new Mesh();
            m.name = name + " Instance";
            m.m_Vertices = m_Vertices;
            m.m_Uv = m_Uv;
            m.m_Triangles = m_Triangles;
            return m;
        }
    }
}
