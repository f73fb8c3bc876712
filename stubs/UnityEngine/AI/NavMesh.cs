// Stand-in for UnityEngine.AI (engine): there is no baked navigation mesh, so all space is walkable and
// paths are straight lines. NavMeshAgent moves its transform towards its destination at its speed each frame.
using UnityEngine;

namespace UnityEngine.AI
{
    public enum ObstacleAvoidanceType { NoObstacleAvoidance = 0, LowQualityObstacleAvoidance = 1, MedQualityObstacleAvoidance = 2, GoodQualityObstacleAvoidance = 3, HighQualityObstacleAvoidance = 4 }
    public enum NavMeshPathStatus { PathComplete = 0, PathPartial = 1, PathInvalid = 2 }

    public struct NavMeshHit
    {
        public Vector3 position { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public int mask { get; set; }
        public bool hit { get; set; }
    }

    public struct OffMeshLinkData
    {
        public Vector3 startPos { get; set; }
        public Vector3 endPos { get; set; }
        public bool valid { get; set; }
    }

    public class NavMeshPath
    {
        public Vector3[] corners { get; internal set; } = new Vector3[0];
        public NavMeshPathStatus status { get; internal set; } = NavMeshPathStatus.PathInvalid;
    }

    public static class NavMesh
    {
        public const int AllAreas = -1;
        static readonly string[] s_Areas = { "Walkable", "Not Walkable", "Jump" };

        public static int GetAreaFromName(string areaName) { return System.Array.IndexOf(s_Areas, areaName); }

        // Every point is on the (unbounded) mesh: the nearest mesh point is the point itself.
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = new NavMeshHit { position = sourcePosition, normal = Vector3.up, distance = 0f, mask = areaMask, hit = true };
            return true;
        }

        public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path)
        {
            // The area mask is ignored and the path is just the two end points; Unity returns
            // every turning corner of a path that keeps to the allowed areas.
            path.corners = new[] { sourcePosition, targetPosition };
            path.status = NavMeshPathStatus.PathComplete;
            return true;
        }
    }

    public class NavMeshObstacle : Behaviour
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1f, 1f, 1f);
    }

    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float angularSpeed = 120f;
        public float acceleration = 8f;
        public float radius = 0.5f;
        public float height = 2f;
        public bool updatePosition = true;
        public bool updateRotation = true;
        public bool isStopped;
        public int avoidancePriority = 50;
        public int areaMask = NavMesh.AllAreas;
        public ObstacleAvoidanceType obstacleAvoidanceType = ObstacleAvoidanceType.HighQualityObstacleAvoidance;
        Vector3 m_Destination;
        bool m_HasPath;
        Vector3 m_Velocity;

        public bool pathPending { get { return false; } }
        /// <summary>
        /// Any active, enabled agent counts as on the mesh; Unity says true only once the agent has
        /// been placed on a baked navigation mesh.
        /// </summary>
        public bool isOnNavMesh { get { return isActiveAndEnabled; } }
        public bool isOnOffMeshLink { get { return false; } }
        public OffMeshLinkData currentOffMeshLinkData { get { return default(OffMeshLinkData); } }
        public Vector3 velocity { get { return m_Velocity; } set { m_Velocity = value; } }
        public Vector3 destination { get { return m_HasPath ? m_Destination : transform.position; } set { SetDestination(value); } }
        public float remainingDistance { get { return m_HasPath ? Vector3.Distance(transform.position, m_Destination) : 0f; } }

        public NavMeshPath path
        {
            get
            {
                NavMeshPath p = new NavMeshPath();
                // Each read builds a new straight path from where the agent stands now; Unity
                // returns the path the agent is following.
                if (m_HasPath) NavMesh.CalculatePath(transform.position, m_Destination, areaMask, p);
                return p;
            }
            set { SetPath(value); }
        }

        public bool SetDestination(Vector3 target)
        {
            if (!isOnNavMesh) return false;
            m_Destination = target;
            m_HasPath = true;
            return true;
        }

        public bool CalculatePath(Vector3 targetPosition, NavMeshPath path)
        {
            return NavMesh.CalculatePath(transform.position, targetPosition, areaMask, path);
        }

        public bool SetPath(NavMeshPath path)
        {
            if (path == null || path.corners.Length == 0) { ResetPath(); return false; }
            // Only the last corner is kept and the agent heads straight for it; Unity follows the
            // corners it is given.
            return SetDestination(path.corners[path.corners.Length - 1]);
        }

        public void ResetPath() { m_HasPath = false; m_Velocity = Vector3.zero; }

        public bool Warp(Vector3 newPosition)
        {
            transform.position = newPosition;
            ResetPath();
            return true;
        }

        public void CompleteOffMeshLink() { }

        /// <summary>
        /// The agent is at full speed from the first frame and turns to face its way at once;
        /// acceleration, angularSpeed and avoidance are ignored, unlike in Unity.
        /// </summary>
        void Update()
        {
            m_Velocity = Vector3.zero;
            if (!m_HasPath || isStopped) return;
            Vector3 pos = transform.position;
            Vector3 to = m_Destination - pos;
            float dist = to.magnitude;
            float step = speed * Time.deltaTime;
            if (dist <= 0f || Time.deltaTime <= 0f) return;
            Vector3 move = dist <= step ? to : to / dist * step;
            m_Velocity = move / Time.deltaTime;
            if (updatePosition) transform.position = pos + move;
            Vector3 flat = new Vector3(to.x, 0f, to.z);
            if (updateRotation && flat.sqrMagnitude > 1e-6f) transform.rotation = Quaternion.LookRotation(flat);
        }
    }
}
