/*
 * Covers the title flow. Load_Server_Info reads the server xml into prefs and, by platform and
 * version, loads the tutorial, opens the update popup or quits. SceneChanger with HackCheck flags
 * stat points above the served maximum, then loads the saved map after about a second. Tutorial
 * steps through its panels to player creation, or skips to the lobby once it has been seen.
 */
using System;
using System.Globalization;
using System.IO;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

public class TitleTests : GameTest
{
    // The file named by GAME_SERVER_FILE answers the download; no xml means a failed download.
    static void Serve(string xml, int frames = 3)
    {
        // The variable is set only when xml is given, so null leaves it unset and the download
        // fails; the finally block clears it and deletes the file whatever the frames do.
        string file = Path.GetTempFileName();
        File.WriteAllText(file, xml ?? "");
        if (xml != null) Environment.SetEnvironmentVariable("GAME_SERVER_FILE", file);
        try { for (int i = 0; i < frames; i++) Host.Frame(); }
        finally { Environment.SetEnvironmentVariable("GAME_SERVER_FILE", null); File.Delete(file); }
    }

    static string Xml(string inner) { return "<FORCE_ONLINE>" + inner + "</FORCE_ONLINE>"; }

    static Load_Server_Info Title(RuntimePlatform platform)
    {
        // The platform is set before activation so the start logic sees it; openObj is the update
        // popup, hidden so its opening can be seen.
        Application.platform = platform;
        GameObject go = Inactive("Load_Server_Info", typeof(Load_Server_Info));
        Load_Server_Info info = go.GetComponent<Load_Server_Info>();
        info.openObj = Obj("UpdatePopup");
        info.openObj.SetActive(false);
        go.SetActive(true);
        return info;
    }

    [Fact]
    public void ServerCheckStoresTheFlagsAndLoadsTheTutorial()
    {
        Load_Server_Info info = Title(RuntimePlatform.Android);
        // The local version equals the served 1.2, so no popup opens and the tutorial loads.
        info.SERVER_VERSION_ANDROID = 1.2f;
        // On a device whose locale groups thousands with a dot, the version still reads 1.2.
        CultureInfo culture = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try { Serve(Xml("<SERVER_VERSION_ANDROID>1.2</SERVER_VERSION_ANDROID><SERVER_VERSION_IOS>9.0</SERVER_VERSION_IOS>"
            + "<SERVER_COMBINE>3</SERVER_COMBINE><UNITY3D_ADS>1</UNITY3D_ADS><ADMOB_INTERTITIAL>0</ADMOB_INTERTITIAL>"
            + "<ADMOB_BANNER>1</ADMOB_BANNER><SERVER_PERFORMANCE>2</SERVER_PERFORMANCE>")); }
        finally { CultureInfo.CurrentCulture = culture; }

        Assert.Equal(1.2f, ObscuredPrefs.GetFloat("GameVersion_"));
        Assert.Equal(3, ObscuredPrefs.GetInt("SERVER_COMBINE"));
        Assert.Equal(1, ObscuredPrefs.GetInt("UNITY3D_ADS_FLAG"));
        // Read with plain PlayerPrefs and a default of 5, so 0 shows the flag was written.
        Assert.Equal(0, PlayerPrefs.GetInt("ADMOB_INTERTITIAL_FLAG", 5));
        Assert.Equal(1, ObscuredPrefs.GetInt("ADMOB_BANNER_FLAG"));
        Assert.Equal(2, ObscuredPrefs.GetInt("SERVER_PERFORMANCE"));
        Assert.Equal("TutorialScene", Application.loadedLevelName);
        Assert.Empty(Application.openedURLs);
    }

    [Fact]
    public void NewerAndroidVersionOpensTheUpdatePopupAndStoreAndLoadsNothing()
    {
        Load_Server_Info info = Title(RuntimePlatform.Android);
        // With the local version left as it is, a served 1.1 opens the popup and one store URL;
        // the flags are still stored but no scene loads.
        Serve(Xml("<SERVER_VERSION_ANDROID>1.1</SERVER_VERSION_ANDROID><SERVER_COMBINE>1</SERVER_COMBINE>"));

        Assert.True(info.openObj.activeSelf);
        Assert.Single(Application.openedURLs);
        Assert.Equal(1, ObscuredPrefs.GetInt("SERVER_COMBINE"));
        Assert.Equal("", Application.loadedLevelName);
    }

    [Fact]
    public void FailedDownloadStillLoadsTheTutorialAndOtherPlatformsQuit()
    {
        // On iOS a failed download still leaves GameVersion_ at 1.0, writes no SERVER_COMBINE and
        // loads the tutorial.
        Load_Server_Info info = Title(RuntimePlatform.IPhonePlayer);
        Serve(null);
        Assert.Equal(1.0f, ObscuredPrefs.GetFloat("GameVersion_"));
        Assert.False(PlayerPrefs.HasKey("SERVER_COMBINE"));
        Assert.Equal("TutorialScene", Application.loadedLevelName);
        Assert.False(Application.quit);

        Host.Reset();
        // A desktop platform quits and writes no version, even after a good download.
        Title(RuntimePlatform.WindowsPlayer);
        Serve(Xml("<SERVER_COMBINE>1</SERVER_COMBINE>"));
        Assert.True(Application.quit);
        Assert.False(PlayerPrefs.HasKey("GameVersion_"));
        Assert.Equal("", Application.loadedLevelName);
    }

    // Slot 2 with every stat at level 1: 1960 + 1760 + 1559 + 1359 + 1159 points (the float factor truncates).
    const long Points = 7797;

    /// <summary>
    /// Saves slot 2 with all five stats at level 1 and map index 1, and builds the changer inactive
    /// so SceneNames is set before it starts. Index 1 picks Map_Desert.
    /// </summary>
    static void ChangeScene(long maxPoint, int managerSetHeck = 0)
    {
        Application.platform = RuntimePlatform.Android;
        ObscuredPrefs.SetInt("Slot", 2);
        foreach (string stat in new[] { "Damege", "SkillDamege", "Defance", "Speed", "Hp" })
            ObscuredPrefs.SetInt("Stat_" + stat + 2, 1);
        ObscuredPrefs.SetInt("MapSelectIndex2", 1);
        ObscuredPrefs.SetInt("ManagerSetHeck", managerSetHeck);
        GameObject go = Inactive("SceneChanger", typeof(StatFormula), typeof(SceneChanger), typeof(HackCheck));
        go.GetComponent<SceneChanger>().SceneNames = new[] { "Map_Forest", "Map_Desert" };
        go.SetActive(true);
        Serve(Xml("<HACK_FREE_MAX_POINT>" + maxPoint + "</HACK_FREE_MAX_POINT>"));
    }

    [Fact]
    public void HackCheckFlagsPointsOverTheServerMaxThenLoadsTheSavedMap()
    {
        // One point below the computed total sets Heck to 1; the map has not loaded after 0.9 s
        // but has by 1.1 s.
        ChangeScene(Points - 1);
        Assert.Equal(1, ObscuredPrefs.GetInt("Heck"));
        Host.Run(0.9f);
        Assert.Equal("", Application.loadedLevelName);
        Host.Run(0.2f);
        Assert.Equal("Map_Desert", Application.loadedLevelName);
    }

    [Fact]
    public void HackCheckSparesPointsAtTheMaxAndPlayersTheManagerCleared()
    {
        // A total equal to the maximum is not flagged, so only a greater total counts.
        ChangeScene(Points);
        Assert.Equal(0, ObscuredPrefs.GetInt("Heck"));

        Host.Reset();
        // With ManagerSetHeck at 1 no flag is set, even above the maximum.
        ChangeScene(Points - 1, 1);
        Assert.Equal(0, ObscuredPrefs.GetInt("Heck"));
        Host.Run(1.1f);
        Assert.Equal("Map_Desert", Application.loadedLevelName);
    }

    [Fact]
    public void TutorialShowsEachPanelThenPlayerCreationAndIsSkippedLater()
    {
        // Only the first panel starts visible, and starting sets IsTuto and a non-empty
        // SaveLastTime.
        GameObject go = Inactive("Tutorial", typeof(Tutorial));
        Tutorial tuto = go.GetComponent<Tutorial>();
        tuto.objs = new[] { Obj("Panel0"), Obj("Panel1"), Obj("Panel2") };
        tuto.objs[1].SetActive(false);
        tuto.objs[2].SetActive(false);
        go.SetActive(true);
        Assert.True(ObscuredPrefs.GetBool("IsTuto"));
        Assert.NotEqual("", ObscuredPrefs.GetString("SaveLastTime"));

        go.SendMessage("OnClick");
        Assert.True(tuto.objs[1].activeSelf);
        Assert.False(tuto.objs[2].activeSelf);
        go.SendMessage("OnClick");
        Assert.True(tuto.objs[2].activeSelf);
        Assert.Equal("", Application.loadedLevelName);
        // A click on the last panel turns sound on and loads player creation.
        go.SendMessage("OnClick");
        Assert.True(ObscuredPrefs.GetBool("isSoundOn"));
        Assert.Equal("PlayerCreateScene", Application.loadedLevelName);

        // IsTuto is already set, so a new tutorial goes straight to the lobby.
        Inactive("Tutorial", typeof(Tutorial)).SetActive(true);
        Assert.Equal("LobbyScene", Application.loadedLevelName);
    }
}
