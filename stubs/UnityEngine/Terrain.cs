// Stand-in for UnityEngine.Terrain: the active terrain the host sets, if any.
namespace UnityEngine
{
    public class Terrain : Behaviour
    {
        public static Terrain activeTerrain;
    }
}
