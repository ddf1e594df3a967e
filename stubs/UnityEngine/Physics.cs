// Stand-in for UnityEngine.Physics: no colliders are simulated; a ray hits only the ground plane y = 0 that CharacterController.Move uses.
namespace UnityEngine
{
    public static class Physics
    {
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            Vector3 d = direction.normalized;
            if (origin.y <= 0f || d.y >= 0f || origin.y / -d.y > maxDistance) return false;
            hitInfo.distance = origin.y / -d.y;
            hitInfo.point = origin + d * hitInfo.distance;
            hitInfo.normal = Vector3.up;
            return true;
        }
    }
}
