// Stand-in for UnityEngine.Texture2D: a named asset with no data.
namespace UnityEngine
{
    public class Texture2D : Object { }
}
