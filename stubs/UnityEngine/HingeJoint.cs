// Stand-in for UnityEngine.HingeJoint: holds its connected body only.
namespace UnityEngine
{
    public class HingeJoint : Joint { }
}
