// Stand-in for UnityEngine.AnimatorStateInfo: the name and tag of the state the host set.
namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        readonly string stateName, stateTag;

        public AnimatorStateInfo(string name, string tag) { stateName = name; stateTag = tag; }

        public bool IsName(string name) { return stateName == name; }
        public bool IsTag(string tag) { return stateTag == tag; }
    }
}
