// Stand-in for UnityEngine.SphereCollider: holds state only.
namespace UnityEngine
{
    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
    }
}
