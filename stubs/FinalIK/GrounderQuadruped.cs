// Stand-in for FinalIK's GrounderQuadruped: a MonoBehaviour the scripts only enable and disable; no IK.
using UnityEngine;

namespace RootMotion.FinalIK
{
    public class GrounderQuadruped : MonoBehaviour
    {
    }
}
