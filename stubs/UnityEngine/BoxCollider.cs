// Stand-in for UnityEngine.BoxCollider: holds its center only.
namespace UnityEngine
{
    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
    }
}
