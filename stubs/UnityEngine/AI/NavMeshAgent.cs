// Stand-in for UnityEngine.AI.NavMeshAgent: keeps its destination; no navigation is simulated.
namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public Vector3 destination;
        public bool hasPath;
        public bool isStopped;
        public float speed = 3.5f;

        /// <summary>
        /// Always returns true, while Unity returns false when the request fails.
        /// </summary>
        public bool SetDestination(Vector3 target)
        {
            destination = target;
            hasPath = true;
            isStopped = false;
            return true;
        }

        public void Stop() { isStopped = true; }

        public void ResetPath() { hasPath = false; }
    }
}
