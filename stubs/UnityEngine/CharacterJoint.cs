// Stand-in for UnityEngine.CharacterJoint: holds its limits only.
namespace UnityEngine
{
    public class CharacterJoint : Joint
    {
        public SoftJointLimit lowTwistLimit;
        public SoftJointLimit highTwistLimit;
        public SoftJointLimit swing1Limit;
        public SoftJointLimit swing2Limit;
    }
}
