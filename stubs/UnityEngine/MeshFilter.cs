// Stand-in for the Unity engine: only the members the game calls (see README).
namespace UnityEngine
{
    // .mesh gives this filter's own mesh: a copy of a mesh it did not make or take itself, or a new
    // empty mesh when it has none, as in Unity.
    public sealed class MeshFilter : Component
    {
        internal Mesh m_Mesh;

        public Mesh mesh
        {
            get
            {
                if (m_Mesh == null) m_Mesh = new Mesh();
                else if (m_Mesh.owner != this) m_Mesh = m_Mesh.Copy();
                m_Mesh.owner = this;
                return m_Mesh;
            }
            set
            {
                m_Mesh = value;
                if (value != null) value.owner = this;
            }
        }
    }
}
