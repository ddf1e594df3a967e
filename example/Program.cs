using System;
using System.IO;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

// The start: plays the engine's part for the title scene, with the sample server-info XML as the server.
public static class Program
{
    public static void Main()
    {
        Host.Reset();
        Application.platform = RuntimePlatform.Android;
        Environment.SetEnvironmentVariable("GAME_SERVER_FILE", Path.Combine(AppContext.BaseDirectory, "ServerInfo.xml"));

        GameObject title = new GameObject("Load_Server_Info");
        title.SetActive(false);
        Load_Server_Info info = title.AddComponent<Load_Server_Info>();
        info.openObj = new GameObject("UpdatePopup");
        info.openObj.SetActive(false);
        title.SetActive(true);

        for (int i = 0; i < 100 && Application.loadedLevelName == "" && !Application.quit; i++)
            Host.Frame();

        Console.WriteLine("GameVersion_: " + ObscuredPrefs.GetFloat("GameVersion_"));
        foreach (string key in new[] { "SERVER_COMBINE", "UNITY3D_ADS_FLAG", "ADMOB_INTERTITIAL_FLAG", "ADMOB_BANNER_FLAG", "SERVER_PERFORMANCE" })
            Console.WriteLine(key + ": " + ObscuredPrefs.GetInt(key));
        Console.WriteLine("Level loaded: " + Application.loadedLevelName);
    }
}
