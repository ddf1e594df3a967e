// Stand-in for UnityEngine.SkinnedMeshRenderer: holds its materials; renders nothing.
namespace UnityEngine
{
    public class SkinnedMeshRenderer : Component
    {
        public bool enabled = true;
        public Material[] sharedMaterials = new Material[0];
        public Material[] materials { get { return sharedMaterials; } set { sharedMaterials = value; } }
    }
}
