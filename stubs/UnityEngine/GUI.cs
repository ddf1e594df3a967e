// Stand-in for UnityEngine.GUI: records the textures drawn, draws nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class GUI
    {
        public static readonly List<Rect> drawn = new List<Rect>();

        public static void BeginGroup(Rect position) { }
        public static void EndGroup() { }
        public static void DrawTexture(Rect position, Texture2D image) { drawn.Add(position); }
    }
}
