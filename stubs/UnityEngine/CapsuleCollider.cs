// Stand-in for UnityEngine.CapsuleCollider: holds state only.
namespace UnityEngine
{
    public class CapsuleCollider : Collider
    {
        public float radius = 0.5f;
        public float height = 2f;
    }
}
