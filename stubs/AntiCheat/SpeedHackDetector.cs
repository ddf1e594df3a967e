// Stand-in for Anti-Cheat Toolkit's Detectors namespace: the scripts only import it, so this detector does nothing.
using UnityEngine;

namespace CodeStage.AntiCheat.Detectors
{
    public class SpeedHackDetector : MonoBehaviour
    {
    }
}
