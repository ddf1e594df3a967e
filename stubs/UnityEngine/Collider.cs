// Stand-in for UnityEngine.Collider: holds state only; no physics is simulated, the host delivers trigger messages.
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public Bounds bounds { get { return new Bounds(transform.position, Vector3.one); } }
    }
}
