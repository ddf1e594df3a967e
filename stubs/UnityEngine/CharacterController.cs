// Stand-in for UnityEngine.CharacterController: Move moves the transform over a ground plane at y = 0, stopped by walls the host places.
using System.Collections.Generic;

namespace UnityEngine
{
    public class CharacterController : Collider
    {
        public static readonly List<Bounds> walls = new List<Bounds>();
        public Vector3 velocity { get; private set; }

        public CollisionFlags Move(Vector3 motion)
        {
            if (!enabled) return CollisionFlags.None;
            CollisionFlags flags = CollisionFlags.None;
            Vector3 start = transform.position;
            Vector3 target = start + motion;
            foreach (Bounds wall in walls)
            {
                Vector3 min = wall.center - wall.size / 2, max = wall.center + wall.size / 2;
                // Only each wall's XZ footprint is tested, and a hit cancels the whole horizontal
                // step; Unity's controller slides along surfaces instead.
                if (target.x > min.x && target.x < max.x && target.z > min.z && target.z < max.z)
                {
                    target.x = start.x;
                    target.z = start.z;
                    flags |= CollisionFlags.CollidedSides;
                }
            }
            if (target.y <= 0f)
            {
                target.y = 0f;
                flags |= CollisionFlags.CollidedBelow;
            }
            transform.position = target;
            velocity = Time.deltaTime > 0 ? (target - start) / Time.deltaTime : Vector3.zero;
            return flags;
        }
    }
}
