// Stand-in for UnityEngine.Material: a named asset with no data.
namespace UnityEngine
{
    public class Material : Object { }
}
