// Stand-in for UnityEngine.ForceMode: how Rigidbody.AddForce applies a force.
namespace UnityEngine
{
    public enum ForceMode { Force, Impulse }
}
