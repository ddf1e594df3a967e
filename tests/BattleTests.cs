/*
 * Plays the special battle maps through to their end. Each test builds a map scene for an animal
 * code, wires the map manager, victory popup and UI labels by hand, joins a room and drives the
 * match with RPCs, serialized streams and simulated time. It then reads scores, rewards saved in
 * ObscuredPrefs and the level loaded afterwards. Tests that start with OthersRoom run the same
 * maps as a client, where scores and statue HP come in through PhotonServer.Serialize. The last
 * test checks the rules panel for several maps and system languages.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using ExitGames.Client.Photon;
using UnityEngine;
using Xunit;
using L = UnityEngine.SystemLanguage;

public class BattleTests : GameTest
{
    // A room another player made first, so that the local player joins it and is not the master.
    static void OthersRoom()
    {
        PhotonServer.AddRoom("Others", "00", 14, new Hashtable { { "GrassCount", 0 }, { "MeatCount", 0 }, { "ZombieCount", 0 } }, 1);
    }

    /// <summary>
    /// Builds the popup with hidden win and lose sprites, whose activation the tests read as the
    /// result, plus a return-home button aimed at SceneChanger; MapIndex0 is stored as 3 so the
    /// winners' tests can expect MapSelectIndex0 to read 3 once that scene has loaded.
    /// </summary>
    internal static VictoryPopup Popups()
    {
        var popup = Add<VictoryPopup>("VictoryPopup");
        (popup.winSprite = Obj("Win", popup.transform)).SetActive(false);
        (popup.loseSprite = Obj("Lose", popup.transform)).SetActive(false);
        var home = Add<NextMapButton>("Change_Popup");
        home.isReturnHome = true;
        home.mapName = "SceneChanger";
        ObscuredPrefs.SetInt("MapIndex0", 3);
        return popup;
    }

    /// <summary>
    /// Adds one respawn point per side and sets, through reflection, the bool field named like the
    /// object, so the spawner's choice can be checked by name; the map's single wall starts hidden.
    /// </summary>
    static SpecialMapManager Special(bool zombieMap)
    {
        foreach (string side in new[] { "isMeat", "isGrass", "isZombie" })
            typeof(SpecialZoneRespawnPoint).GetField(side).SetValue(Add<SpecialZoneRespawnPoint>(side), true);
        GameObject go = Inactive("SpecialMap", typeof(PhotonView), typeof(SpecialMapManager));
        var map = go.GetComponent<SpecialMapManager>();
        map.isZombieMap = zombieMap;
        map.scoreLabel_L = Add<UILabel>("L");
        map.scoreLabel_R = Add<UILabel>("R");
        (map.walls = new[] { Obj("Wall") })[0].SetActive(false);
        go.SetActive(true);
        return map;
    }

    static long Exp() { return ObscuredPrefs.GetLong("exp0"); }

    MapScene scene;
    MapInfo info;
    VictoryPopup popup;

    void Build(int animalCode)
    {
        scene = MapScene.Build(animalCode);
        popup = Popups();
    }

    [Fact]
    public void GroupBattleCountsDeathsForTheOtherSideAndPaysTheWinners()
    {
        // Although Stat_Damege0 is saved as 9, the joined player's Stat_Damege must read 0 after
        // three seconds on this map.
        ObscuredPrefs.SetInt("Stat_Damege0", 9);
        Build(7);
        ((GameObject)Resources.Load("Players/7")).GetComponent<PlayerStat>().maxHP = 100;
        SpecialMapManager map = Special(false);
        scene.JoinRoom();
        // The deer (code 7) is expected to spawn at the grass point, and its own side's score
        // shows on the left in red markup.
        Assert.Equal("isGrass", scene.spawner.spRespawnPos.name);
        Assert.Equal("[ff0000]0", map.scoreLabel_L.text);

        Host.Run(3.1f);
        Assert.Equal(0, (int)scene.player.GetComponent<PlayerStat>().Stat_Damege);
        PhotonView me = scene.player.GetPhotonView();
        me.RPC("OnAttackDam", PhotonTargets.All, 1e6f, 0);
        me.RPC("OnAttackDam", PhotonTargets.All, 1e6f, 0);
        // The two enormous blows are expected to score only one death, shown on the right label
        // for the other side.
        Assert.Equal("1", map.scoreLabel_R.text);

        long exp = Exp();
        // Fifteen kill reports to the master are what end the match here; the asserts below read
        // the win from every place it touches.
        for (int i = 0; i < 15; i++) map.photonView.RPC("OnKillUp", PhotonTargets.MasterClient, 25);
        Assert.Equal("[ff0000]15", map.scoreLabel_L.text);
        Assert.False(PhotonNetwork.room.visible);
        Assert.True(map.walls[0].activeSelf);
        Assert.Equal(exp + 750, Exp());
        Assert.Equal(750, ObscuredPrefs.GetLong("Point0"));
        Assert.Equal(1, ObscuredPrefs.GetInt("GroupBattleWin0"));
        Assert.True(popup.winSprite.activeSelf);
        // After 6.1 s the winners' home button is expected to have loaded SceneChanger, with
        // MapSelectIndex0 taking the 3 that Popups stored as MapIndex0.
        Host.Run(6.1f);
        Assert.Equal("SceneChanger", Application.loadedLevelName);
        Assert.Equal(3, ObscuredPrefs.GetInt("MapSelectIndex0"));
    }

    [Fact]
    public void ZombieBattleLosersGetTheirOwnKillsSinceJoiningAndStay()
    {
        OthersRoom();
        Build(25);
        scene.connect.isNoZombieMap = false;
        SpecialMapManager map = Special(true);
        scene.JoinRoom();
        Assert.False(PhotonNetwork.isMasterClient);
        // Code 25 joins as a client and is expected to spawn at the meat point.
        Assert.Equal("isMeat", scene.spawner.spRespawnPos.name);

        // A reading stream carries the master's scores: 2 goes to the left label in red and 10 to
        // the right.
        PhotonServer.Serialize(map.photonView, new PhotonStream(false, 2, 10));
        Assert.Equal("[ff0000]2", map.scoreLabel_L.text);
        Assert.Equal("10", map.scoreLabel_R.text);
        PhotonServer.Serialize(map.photonView, new PhotonStream(false, 9, 15));
        // The loser's 140 exp follows the left score's rise after joining, 2 to 9, rather than its
        // total, and no zombie win is saved.
        map.photonView.RPC("WinTeam", PhotonTargets.All, false);
        Assert.Equal(140, Exp());
        Assert.Equal(0, ObscuredPrefs.GetInt("ZombieBattleWin0"));
        Assert.True(popup.loseSprite.activeSelf);
        // Losers stay on the map: after 6.1 s no level has been loaded and loadedLevelName is
        // still empty.
        Host.Run(6.1f);
        Assert.Equal("", Application.loadedLevelName);
    }

    /// <summary>
    /// Builds the rules popup with its panel and button hidden, so their activation after a frame
    /// shows what the map chose.
    /// </summary>
    static MapInfo Rules()
    {
        GameObject go = Inactive("MapInfoPopup", typeof(MapInfo));
        var info = go.GetComponent<MapInfo>();
        info.label = Add<UILabel>("Rules", go.transform);
        info.timeLabel = Add<UILabel>("Time", go.transform);
        (info.objs = Obj("Panel", go.transform)).SetActive(false);
        (info.buttonObj = Obj("Button", go.transform)).SetActive(false);
        go.SetActive(true);
        return info;
    }

    /// <summary>
    /// A statue has a whole and a broken child, with only the whole one visible at first; a
    /// destroyed statue is expected to swap them.
    /// </summary>
    static StatueObj Statue(bool grass)
    {
        GameObject go = Inactive(grass ? "Grass" : "Meat", typeof(PhotonView), typeof(StatueObj));
        var statue = go.GetComponent<StatueObj>();
        statue.isGrassTeam = grass;
        statue.nomalObj = Obj("Whole", go.transform);
        (statue.brokenObj = Obj("Broken", go.transform)).SetActive(false);
        go.SetActive(true);
        return statue;
    }

    /// <summary>
    /// The map index is saved before Build, and the gauges, rules popup and statues all exist
    /// before the manager is switched on.
    /// </summary>
    ChampionsMapManager Champions(int animalCode)
    {
        ObscuredPrefs.SetInt("MapSelectIndex0", 14);
        Build(animalCode);
        Add<UISprite>("ChampionsGauge_My");
        Add<UISprite>("ChampionsGauge_En");
        info = Rules();
        GameObject go = Inactive("Champions", typeof(PhotonView), typeof(ChampionsMapManager));
        var map = go.GetComponent<ChampionsMapManager>();
        map.walls = new[] { Obj("WallA"), Obj("WallB") };
        map.statue_Grass = Statue(true).gameObject;
        map.statue_Meat = Statue(false).gameObject;
        go.SetActive(true);
        return map;
    }

    static void Hit(GameObject statue, float damage) { statue.GetPhotonView().RPC("OnAttackDam", PhotonTargets.All, damage, 1); }

    [Fact]
    public void ChampionsMasterCountsDownOpensTheFieldAndWinsByBreakingTheStatue()
    {
        ChampionsMapManager map = Champions(25);
        scene.JoinRoom();
        // At 9.5 s the master's countdown must show 20 with the rules panel, the first wall and
        // room visibility still on; 21 s later the panel, the second wall and visibility are all
        // off.
        Host.Run(9.5f);
        Assert.Equal("Time : 20", info.timeLabel.text);
        Assert.True(info.objs.activeSelf && map.walls[0].activeSelf && PhotonNetwork.room.visible);
        Host.Run(21);
        Assert.False(info.objs.activeSelf || map.walls[1].activeSelf || PhotonNetwork.room.visible);

        // For code 25 the grass statue is the enemy's, so hits on it move hp_En: 40 damage takes
        // it to 0.97, and even a 0.4 hit lowers it again, to 0.968.
        Hit(map.statue_Grass, 40);
        Assert.Equal(0.97f, map.hp_En.fillAmount, 3);
        Hit(map.statue_Grass, 0.4f);
        Assert.Equal(0.968f, map.hp_En.fillAmount, 3);
        long exp = Exp();
        // Thirty-three hits of 15 finish the statue; the master's win pays 3000 exp, counts one
        // champions win, shows the broken grass statue and leaves the meat statue whole.
        for (int i = 0; i < 33; i++) Hit(map.statue_Grass, 15);
        Assert.Equal(exp + 3000, Exp());
        Assert.Equal(1, ObscuredPrefs.GetInt("ChampionsBattleWin0"));
        Assert.True(popup.winSprite.activeSelf);
        Assert.True(map.statue_Grass.transform.Find("Broken").gameObject.activeSelf);
        Assert.True(map.statue_Meat.transform.Find("Whole").gameObject.activeSelf);
        // The winner returns to SceneChanger after 6.1 s.
        Host.Run(6.1f);
        Assert.Equal("SceneChanger", Application.loadedLevelName);
    }

    [Fact]
    public void ChampionsOtherClientsTakeNoHitsAndLosersGetTheirShare()
    {
        OthersRoom();
        ChampionsMapManager map = Champions(7);
        scene.JoinRoom();
        // As a client the deer's countdown shows 30 after one second.
        Host.Run(1);
        Assert.Equal("Time : 30", info.timeLabel.text);
        // The deer spawns on the grass side in the group test, so here the grass statue is its own
        // and its gauge is hp_My; a hit sent by a client must leave it full.
        Hit(map.statue_Grass, 15);
        Assert.Equal(1f, map.hp_My.fillAmount);

        // hp_En must read 0.8 from this stream, 400 of its 500, and after a frame its 12.5 appears
        // as Time : 12.
        PhotonServer.Serialize(map.photonView, new PhotonStream(false, 500f, 400f, false, false, 12.5f));
        Assert.Equal(0.8f, map.hp_En.fillAmount, 3);
        Host.Frame();
        Assert.Equal("Time : 12", info.timeLabel.text);
        // The next stream lowers the enemy value to 320 and is expected to open the field within a
        // frame.
        PhotonServer.Serialize(map.photonView, new PhotonStream(false, 0f, 320f, false, true, 0f));
        Host.Frame();
        Assert.False(info.objs.activeSelf || map.walls[0].activeSelf);
        map.photonView.RPC("WinTeam", PhotonTargets.All, false);
        Assert.Equal(240, Exp()); // the damage dealt to the winners since joining, 80 of 500
        Assert.True(popup.loseSprite.activeSelf);
        // Even on a loss the grass statue shows broken on this client.
        Assert.True(map.statue_Grass.transform.Find("Broken").gameObject.activeSelf);
    }

    [Fact]
    public void RulesPanelShowsTheMapsRulesInTheSystemLanguage()
    {
        Add<GameManager>("GameManager");
        // Map 11 has no rules, so its null becomes an empty prefix that always matches and only
        // the hidden panel and button are checked; map 14 is the only listed map whose button
        // stays hidden.
        var cases = new (int map, L language, string rules, bool button)[] { (12, L.Korean, "[규칙]\n 1. 승리한 먹이", true),
            (13, L.French, "<Rule> \n1.", true), (14, L.German, "<Regel>\n1. Du", false), (50, L.Japanese, "<ルール>\n1. 庭", true), (11, L.Korean, null, false) };
        foreach (var c in cases)
        {
            ObscuredPrefs.SetInt("MapSelectIndex0", c.map);
            Application.systemLanguage = c.language;
            // A new rules popup is built for each case and given a frame to read the map index and
            // language just set.
            info = Rules();
            Host.Frame();
            Assert.StartsWith(c.rules ?? "", info.label.text ?? "");
            Assert.Equal(c.rules != null, info.objs.activeSelf);
            Assert.Equal(c.button, info.buttonObj.activeSelf);
        }
    }
}
