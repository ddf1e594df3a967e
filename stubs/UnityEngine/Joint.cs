// Stand-in for UnityEngine.Joint: the body it is joined to; nothing is simulated.
namespace UnityEngine
{
    public class Joint : Component
    {
        public Rigidbody connectedBody;
        public bool enableProjection;
    }
}
