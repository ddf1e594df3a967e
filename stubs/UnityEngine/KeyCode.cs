// Stand-in for UnityEngine.KeyCode: the keys the scripts read.
namespace UnityEngine
{
    public enum KeyCode { Escape, Alpha1, Alpha2, H, K, W, LeftShift, UpArrow }
}
