// Stand-in for Unity Ads' Advertisement: Initialize makes ads ready (unless the host says otherwise); Show only counts.
namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        static bool readyAfterInitialize = true;

        public static bool isInitialized { get; private set; }
        public static string GameId { get; private set; }
        public static int ShowCount { get; private set; }

        public static void Initialize(string gameId)
        {
            GameId = gameId;
            // Set at once here, while Unity Ads initializes in the background.
            isInitialized = true;
        }

        public static bool IsReady()
        {
            return isInitialized && readyAfterInitialize;
        }

        public static void Show()
        {
            ShowCount++;
        }

        public static void SetReady(bool ready)
        {
            readyAfterInitialize = ready;
        }

        public static void Reset()
        {
            readyAfterInitialize = true;
            isInitialized = false;
            GameId = null;
            ShowCount = 0;
        }
    }
}
