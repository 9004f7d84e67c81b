// Stand-in for the Unity engine: only the members the game calls (see README).
namespace UnityEngine
{
    // Draws nothing. .material/.materials give this renderer's own copies of the shared materials
    // (made on first use, named "<name> (Instance)"), as in Unity.
    public class Renderer : Component
    {
        Material[] m_Materials = new Material[0];

        public bool enabled { get; set; } = true;

        public Material sharedMaterial
        {
            get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
            set
            {
                Material[] m = m_Materials.Length > 0 ? (Material[])m_Materials.Clone() : new Material[1];
                m[0] = value;
                m_Materials = m;
            }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])m_Materials.Clone(); }
            set { m_Materials = (Material[])value.Clone(); }
        }

        public Material material
        {
            get { return m_Materials.Length > 0 ? Own(0) : null; }
            set { sharedMaterial = value; }
        }

        public Material[] materials
        {
            get
            {
                for (int i = 0; i < m_Materials.Length; i++) Own(i);
                return (Material[])m_Materials.Clone();
            }
            set { sharedMaterials = value; }
        }

        // The world box around the mesh of the object's MeshFilter, else an empty box at its position.
        public Bounds bounds
        {
            get
            {
                MeshFilter filter = GetComponent<MeshFilter>();
                Vector3[] vertices = filter != null && filter.m_Mesh != null ? filter.m_Mesh.vertices : new Vector3[0];
                if (vertices.Length == 0) return new Bounds(transform.position, Vector3.zero);
                Vector3 min = transform.TransformPoint(vertices[0]), max = min;
                foreach (Vector3 v in vertices)
                {
                    Vector3 p = transform.TransformPoint(v);
                    min = new Vector3(Mathf.Min(min.x, p.x), Mathf.Min(min.y, p.y), Mathf.Min(min.z, p.z));
                    max = new Vector3(Mathf.Max(max.x, p.x), Mathf.Max(max.y, p.y), Mathf.Max(max.z, p.z));
                }
                return new Bounds((min + max) * 0.5f, max - min);
            }
        }

        Material Own(int i)
        {
            Material m = m_Materials[i];
            if (m == null || m.owner == this) return m;
            Material copy = new Material(m);
            copy.name = m.name + " (Instance)";
            copy.owner = this;
            Material[] all = (Material[])m_Materials.Clone();
            all[i] = copy;
            m_Materials = all;
            return copy;
        }
    }
}
