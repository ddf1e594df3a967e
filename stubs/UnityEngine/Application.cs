// Stand-in for UnityEngine.Application: the platform and language the host sets; LoadLevel, Quit and OpenURL are recorded.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.WindowsEditor;
        public static SystemLanguage systemLanguage = SystemLanguage.English;
        public static string loadedLevelName { get; private set; } = "";
        public static readonly List<string> openedURLs = new List<string>();
        public static bool quit;

        public static void LoadLevel(string name)
        {
            loadedLevelName = name;
            // Newest first, so that what was spawned goes before the scene's managers its OnDestroy may still reach.
            foreach (GameObject go in World.objects.Where(o => o.transform.parent == null && !o.dontDestroy && !o.isAsset).Reverse().ToList())
                go.DestroyNow();
            World.objects.RemoveAll(go => go.destroyed);
        }

        public static void Quit() { quit = true; }

        public static void OpenURL(string url) { openedURLs.Add(url); }

        internal static void Reset()
        {
            platform = RuntimePlatform.WindowsEditor;
            systemLanguage = SystemLanguage.English;
            loadedLevelName = "";
            openedURLs.Clear();
            quit = false;
        }
    }
}
