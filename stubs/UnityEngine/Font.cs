// Stand-in for UnityEngine.Font: a named asset with no data.
namespace UnityEngine
{
    public class Font : Object { }
}
