// Stand-in for UnityEngine.Resources: Load gives the prefab the host registered under a path, else a blank placeholder of that name.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

        public static void Register(string path, GameObject prefab)
        {
            prefab.transform.parent = null;
            prefab.isAsset = true;
            prefabs[path] = prefab;
        }

        public static GameObject Prefab(string path, params System.Type[] components)
        {
            var prefab = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
            Register(path, prefab);
            foreach (System.Type t in components) prefab.AddComponent(t);
            return prefab;
        }

        public static Object Load(string path)
        {
            // A path nobody registered yields a new empty prefab here, where Unity's Load returns
            // null.
            if (!prefabs.TryGetValue(path, out GameObject prefab))
            {
                prefab = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
                prefab.isAsset = true;
                prefabs[path] = prefab;
            }
            return prefab;
        }

        public static T Load<T>(string path) where T : Object { return Load(path) as T; }

        internal static void Reset() { prefabs.Clear(); }
    }
}
