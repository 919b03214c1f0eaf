// Stand-in for the Unity engine: meshes, renderers, materials, lights, particle systems and sprites; they hold values and draw nothing. Unity itself is not available here.
namespace UnityEngine
{
    public class Mesh : Object
    {
        private Vector3[] m_Vertices = new Vector3[0];
        private int[] m_Triangles = new int[0];
        private Vector3[] m_Normals = new Vector3[0];
        private Color32[] m_Colors32 = new Color32[0];
        private Bounds m_Bounds;

        // Like Unity, the array properties hand out and take copies.
        public Vector3[] vertices
        {
            get { return (Vector3[])m_Vertices.Clone(); }
            set
            {
                m_Vertices = value == null ? new Vector3[0] : (Vector3[])value.Clone();
                RecalculateBounds();
            }
        }

        public int[] triangles
        {
            get { return (int[])m_Triangles.Clone(); }
            set { m_Triangles = value == null ? new int[0] : (int[])value.Clone(); }
        }

        public Color32[] colors32
        {
            get { return (Color32[])m_Colors32.Clone(); }
            set { m_Colors32 = value == null ? new Color32[0] : (Color32[])value.Clone(); }
        }

        public Vector3[] normals
        {
            get { return (Vector3[])m_Normals.Clone(); }
        }

        public Bounds bounds
        {
            get { return m_Bounds; }
        }

        // Area-weighted sum of the face normals of the triangles that use each vertex.
        public void RecalculateNormals()
        {
            var normals = new Vector3[m_Vertices.Length];
            for (int i = 0; i + 2 < m_Triangles.Length; i += 3)
            {
                int a = m_Triangles[i];
                int b = m_Triangles[i + 1];
                int c = m_Triangles[i + 2];
                Vector3 face = Vector3.Cross(m_Vertices[b] - m_Vertices[a], m_Vertices[c] - m_Vertices[a]);
                normals[a] += face;
                normals[b] += face;
                normals[c] += face;
            }
            for (int i = 0; i < normals.Length; i++)
            {
                normals[i] = normals[i].normalized;
            }
            m_Normals = normals;
        }

        private void RecalculateBounds()
        {
            if (m_Vertices.Length == 0)
            {
                m_Bounds = new Bounds(Vector3.zero, Vector3.zero);
                return;
            }
            Vector3 min = m_Vertices[0];
            Vector3 max = m_Vertices[0];
            foreach (Vector3 v in m_Vertices)
            {
                min = Vector3.Min(min, v);
                max = Vector3.Max(max, v);
            }
            m_Bounds = new Bounds((min + max) * 0.5f, max - min);
        }
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;

        public Mesh sharedMesh
        {
            get { return mesh; }
            set { mesh = value; }
        }
    }

    public class Renderer : Behaviour
    {
        public Material sharedMaterial;

        private Material m_Instance;

        // Like Unity: the first read makes this renderer its own copy of the shared material.
        public Material material
        {
            get
            {
                if (sharedMaterial != null && !ReferenceEquals(m_Instance, sharedMaterial))
                {
                    m_Instance = new Material(sharedMaterial);
                    sharedMaterial = m_Instance;
                }
                return sharedMaterial;
            }
            set
            {
                sharedMaterial = value;
                m_Instance = value;
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public class Material : Object
    {
        public Color color = Color.white;

        public Material() // stand-in's own
        {
        }

        public Material(Material source)
        {
            name = source.name + " (Instance)";
            color = source.color;
        }
    }

    public class Light : Behaviour
    {
        public float range = 10f;
        public float intensity = 1f;
        public Color color = Color.white;
    }

    public class ParticleSystem : Component
    {
        [SerializeField] private float rateOverTime = 10f;
        [SerializeField] private bool emissionEnabled = true;

        public EmissionModule emission
        {
            get { return new EmissionModule(this); }
        }

        // A view of the system's emission values, as in Unity: writes go to the system.
        public struct EmissionModule
        {
            private readonly ParticleSystem m_System;

            internal EmissionModule(ParticleSystem system)
            {
                m_System = system;
            }

            public bool enabled
            {
                get { return m_System.emissionEnabled; }
                set { m_System.emissionEnabled = value; }
            }

            public float rateOverTimeMultiplier
            {
                get { return m_System.rateOverTime; }
                set { m_System.rateOverTime = value; }
            }
        }
    }

    public class Sprite : Object
    {
        private Sprite()
        {
        }

        // A named placeholder picture (Unity builds sprites from textures).
        public static Sprite Blank(string name) // stand-in's own
        {
            return new Sprite { name = name };
        }
    }
}
