// Stand-in for UnityEngine.KeyCode: the keys the scripts read.
namespace UnityEngine
{
    public enum KeyCode { None, Escape, Alpha1, Alpha2, H, K, W, A, S, D, LeftShift, UpArrow, DownArrow, LeftArrow, RightArrow, Space }
}
