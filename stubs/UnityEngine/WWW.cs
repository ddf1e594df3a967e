// Stand-in for UnityEngine.WWW: the game's web server is not to be had, so the file named by the GAME_SERVER_FILE setting answers every request.
using System;
using System.IO;

namespace UnityEngine
{
    public sealed class WWW : CustomYieldInstruction
    {
        public readonly string url;
        public string text { get; private set; }
        public string error { get; private set; }

        public WWW(string url)
        {
            this.url = url;
            string file = Environment.GetEnvironmentVariable("GAME_SERVER_FILE");
            if (string.IsNullOrEmpty(file) || !File.Exists(file))
                error = "Couldn't resolve host " + new Uri(url).Host;
            else
                text = File.ReadAllText(file);
        }

        public override bool keepWaiting { get { return false; } }
    }
}
