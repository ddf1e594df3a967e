// Stand-in for UnityEngine.Rigidbody: holds its settings and the forces it was given (an impulse changes its velocity at once); nothing is simulated.
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public float mass = 1f;
        public float drag;
        public float angularDrag = 0.05f;
        public float maxAngularVelocity = 7f;
        public Vector3 velocity;
        public Vector3 force;
        public Vector3 torque;

        public void AddForce(Vector3 f, ForceMode mode = ForceMode.Force) { if (mode == ForceMode.Impulse) velocity += f / mass; else force += f; }
        public void AddTorque(Vector3 t) { torque += t; }
    }
}
