// Stand-in for the Unity engine: meshes, renderers, materials, lights, particle systems and sprites; they hold values and draw nothing. Unity itself is not available here.
namespace UnityEngine
{
    public class Mesh : Object
    {
        private Vector3[] m_Vertices = new Vector3[0];
        private int[] m_Triangles = new int[0];
        private Color32[] m_Colors32 = new Color32[0];

        // Like Unity, the array properties hand out and take copies.
        public Vector3[] vertices
        {
            get => (Vector3[])m_Vertices.Clone();
            set
            {
                m_Vertices = value == null ? new Vector3[0] : (Vector3[])value.Clone();
                bounds = new Bounds(Vector3.zero, Vector3.zero);
                if (m_Vertices.Length > 0)
                {
                    Vector3 min = m_Vertices[0], max = m_Vertices[0];
                    foreach (Vector3 v in m_Vertices)
                    {
                        min = Vector3.Min(min, v);
                        max = Vector3.Max(max, v);
                    }
                    bounds = new Bounds((min + max) * 0.5f, max - min);
                }
            }
        }

        public int[] triangles
        {
            get => (int[])m_Triangles.Clone();
            set => m_Triangles = value == null ? new int[0] : (int[])value.Clone();
        }

        public Color32[] colors32 { set => m_Colors32 = value == null ? new Color32[0] : (Color32[])value.Clone(); }

        public Bounds bounds { get; private set; }

        // Nothing reads normals here.
        public void RecalculateNormals() { }
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public class Renderer : Behaviour
    {
        public Material sharedMaterial;
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public class Material : Object
    {
        public Color color = Color.white;
    }

    public class Light : Behaviour
    {
        public float range = 10f;
    }

    public class ParticleSystem : Component
    {
        [SerializeField] private float rateOverTime = 10f;
        [SerializeField] private bool emissionEnabled = true;

        public EmissionModule emission => new EmissionModule(this);

        // A view of the system's emission values, as in Unity: writes go to the system.
        public struct EmissionModule
        {
            private readonly ParticleSystem m_System;

            internal EmissionModule(ParticleSystem system) => m_System = system;

            public bool enabled { get => m_System.emissionEnabled; set => m_System.emissionEnabled = value; }

            public float rateOverTimeMultiplier { get => m_System.rateOverTime; set => m_System.rateOverTime = value; }
        }
    }

    public class Sprite : Object
    {
        private Sprite() { }

        // A named placeholder picture (Unity builds sprites from textures).
        public static Sprite Blank(string name) => new Sprite { name = name }; // stand-in's own
    }
}
