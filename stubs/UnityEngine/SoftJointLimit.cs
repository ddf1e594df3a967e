// Stand-in for UnityEngine.SoftJointLimit.
namespace UnityEngine
{
    public struct SoftJointLimit
    {
        public float limit;
    }
}
