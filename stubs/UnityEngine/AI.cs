// Stand-in for the Unity engine: navigation (an agent that walks straight to its destination, navmesh surface, obstacle and link). Unity itself is not available here.
namespace UnityEngine.AI
{
    public enum NavMeshPathStatus
    {
        PathComplete
    }

    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float stoppingDistance = 0f;

        private Vector3 m_Destination;
        private bool m_HasPath;
        private bool m_IsStopped;

        public Vector3 destination
        {
            set
            {
                m_Destination = value;
                m_HasPath = true;
                m_IsStopped = false;
            }
        }

        public float remainingDistance => m_HasPath ? Vector3.Distance(transform.position, m_Destination) : 0f;

        public NavMeshPathStatus pathStatus => NavMeshPathStatus.PathComplete;

        // The agent stays stopped until `destination` is set again.
        public void Stop() => m_IsStopped = true;

        public bool Warp(Vector3 newPosition)
        {
            transform.position = newPosition;
            m_HasPath = false;
            return true;
        }

        // Walks straight toward the destination and faces the walking direction in the xz plane.
        private void Update()
        {
            if (!m_HasPath || m_IsStopped) return;
            Vector3 position = transform.position;
            Vector3 toTarget = m_Destination - position;
            float distance = toTarget.magnitude;
            if (distance <= stoppingDistance || distance < 1e-5f) return;
            Vector3 direction = toTarget / distance;
            float step = Mathf.Min(speed * Time.deltaTime, distance - stoppingDistance);
            transform.position = position + direction * step;
            var flat = new Vector3(direction.x, 0f, direction.z);
            if (step > 0f && flat.sqrMagnitude > 1e-8f)
            {
                transform.rotation = Quaternion.LookRotation(flat);
            }
        }
    }

    public class NavMeshSurface : Behaviour
    {
        public bool built { get; private set; } // stand-in's own

        // Nothing to bake here: agents walk straight.
        public void BuildNavMesh() => built = true;
    }

    public class NavMeshObstacle : Behaviour
    {
        public float radius = 0.5f;
    }

    public class NavMeshLink : Behaviour
    {
        public Vector3 startPoint = new Vector3(0f, 0f, -2.5f);
        public Vector3 endPoint = new Vector3(0f, 0f, 2.5f);
        public float width;
    }
}
