/*
 * Plays the local player through the map scene: movement from keys and the joystick, the HUD
 * buttons, eating, levelling, resting, chat, death and respawn, the zombie upgrade, the plate and
 * HUD, and master-only stat RPCs. Join sets the saved level and the registered prefab's HP and
 * speed before joining, since the spawned player starts from them. Food builds a food prefab, and
 * Meet pushes a food object into the player's eat trigger. Most assertions read ObscuredPrefs keys
 * with the slot suffix 0, which Saved appends.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

public class PlayTests : GameTest
{
    // The map scene joined with a player of that animal (100 HP, speed 6) standing in the room.
    static MapScene Join(int code, int level = 1)
    {
        ObscuredPrefs.SetInt("PlayerLevel0", level);
        MapScene scene = MapScene.Build(code);
        var stat = ((GameObject)Resources.Load("Players/" + code)).GetComponent<PlayerStat>();
        stat.maxHP = 100;
        stat.speed = 6;
        scene.JoinRoom();
        return scene;
    }

    static PlayerStat Stat(MapScene scene) { return scene.player.GetComponent<PlayerStat>(); }

    static CharacterState State(MapScene scene) { return scene.player.GetComponent<ThirdPersonController>()._characterState; }

    /// <summary>
    /// Reads the slot 0 key; e.g. Saved("exp") reads exp0.
    /// </summary>
    static long Saved(string key) { return ObscuredPrefs.GetLong(key + "0"); }

    // A food prefab: grass, or an animal's body ("Ragdoll").
    static GameObject Food(string tag, int points, int bites, bool grassEater)
    {
        GameObject f = Resources.Prefab("Food", typeof(EatObject), typeof(SphereCollider));
        f.tag = tag;
        // Bodies also carry Ragdoll_Network; grassEater marks the food's diet, which the zombie
        // test relies on.
        if (tag == "Ragdoll") f.AddComponent<Ragdoll_Network>();
        var e = f.GetComponent<EatObject>();
        e.maxExpPoint = points;
        e.eatCount = bites;
        e.isGrassEater = grassEater;
        return f;
    }

    // The food enters the player's eat trigger.
    static void Meet(MapScene scene, GameObject food)
    {
        scene.player.GetComponentInChildren<AttackCollider>().SendMessage("OnTriggerEnter", food.GetComponent<Collider>());
    }

    static void Say(MapScene scene, string line, bool team)
    {
        scene.chatBox.inputLabel.text = line;
        if (team) scene.chatBox.OnTeamSend(); else scene.chatBox.OnSend();
    }

    [Fact]
    public void KeysAndStickMoveThePlayerRelativeToTheCameraUntilAWall()
    {
        MapScene scene = Join(7);
        Transform p = scene.player.transform;
        Animator anim = scene.player.GetComponentInChildren<Animator>();
        // At speed 6 with Vertical 1 for 1 s, z passes 4 with no sideways drift, state is Running
        // and Speed is 1.
        Input.SetAxis("Vertical", 1);
        Host.Run(1);
        Assert.True(p.position.z > 4 && Mathf.Abs(p.position.x) < 0.01f);
        Assert.Equal(CharacterState.Running, State(scene));
        Assert.Equal(1f, anim.GetFloat("Speed"));

        Input.SetAxis("Vertical", 0);
        Host.Frame();
        // On Android the joystick drives instead: a (30, 0) push moves along +x at walking pace,
        // 1.5 to 1.9 units in 1 s, with Speed 0.2.
        Application.platform = RuntimePlatform.Android;
        GameObject.FindWithTag("NGUI_JOYSTICK").GetComponent<UIJoystick>().position = new Vector2(30, 0);
        float z = p.position.z;
        Host.Run(1);
        Assert.True(p.position.x > 1.5f && p.position.x < 1.9f && p.position.z == z);
        Assert.Equal(CharacterState.Walking, State(scene));
        Assert.Equal(0.2f, anim.GetFloat("Speed"));

        // A wall whose near face is half a unit ahead stops the player: after contact x no longer
        // changes, state is Idle and Speed is 0.
        CharacterController.walls.Add(new Bounds(p.position + new Vector3(1, 0, 0), new Vector3(1, 10, 10)));
        Host.Run(1);
        float x = p.position.x;
        Host.Run(0.5f);
        Assert.Equal(x, p.position.x);
        Assert.Equal(CharacterState.Idle, State(scene));
        Assert.Equal(0f, anim.GetFloat("Speed"));
    }

    [Fact]
    public void TheAttackAndSummonButtonsReachThePlayer()
    {
        MapScene scene = Join(7);
        Host.Run(5.1f);
        // The buttons are used only after 5.1 s; the attack button puts the player in Attack and
        // the summon button saves one summon.
        GameObject.Find("AttackButton").SendMessage("OnPress", true);
        Assert.Equal(CharacterState.Attack, State(scene));
        GameObject.Find("SummonButton").SendMessage("OnClick");
        Assert.Equal(1, ObscuredPrefs.GetInt("SummonCount0"));
    }

    [Fact]
    public void StandingOnGrassEatsEveryTwoSecondsAndTheGrassGrowsAgain()
    {
        MapScene scene = Join(7);
        PlayerStat ps = Stat(scene);
        ps.curHP = 50;
        scene.player.GetComponentInChildren<AttackCollider>().eater = 1;
        // The grass is worth 1400 points over 2 bites, so each bite gives 700 points and 10 HP (50
        // to 60 to 70).
        GameObject grass = Food("Grass", 1400, 2, true);
        var respawn = Add<GrassRespawn>("GrassPoint");
        respawn.instantiateObjs = new[] { grass };
        respawn.grassObj = Object.Instantiate(grass);
        Meet(scene, respawn.grassObj);

        // The first bite lands within 2.1 s: it raises the level, exp, points and eat count, saves
        // the baby eat time, and shows the level-up popup and label.
        Host.Run(2.1f);
        // 700 exp: 185 pass level 1, 500 level 2, 15 are left.
        Assert.Equal(3, ObscuredPrefs.GetInt("PlayerLevel0"));
        Assert.Equal(15, Saved("exp"));
        Assert.Equal(700, Saved("Point"));
        Assert.Equal(60f, (float)ps.curHP);
        Assert.Equal(1, ObscuredPrefs.GetInt("EatCount0"));
        Assert.NotEqual("", ObscuredPrefs.GetString("babyEatTime0"));
        var popup = Object.FindObjectOfType<PlayerLevelUp>();
        Assert.True(popup.obj.activeSelf);
        Assert.Equal("3", popup.levelLabel.text);
        Assert.Equal("Lv.3", GameObject.Find("PlayerLevelLabel").GetComponent<UILabel>().text);

        // The second bite 2 s later finishes the grass: points reach 1400 and the grass object is
        // gone.
        Host.Run(2);
        Assert.Equal(1400, Saved("Point"));
        Assert.Equal(70f, (float)ps.curHP);
        Assert.Equal(2, ObscuredPrefs.GetInt("EatCount0"));
        Assert.False(respawn.grassObj);
        // The grass grows back between about 22 and 30 s after the last bite: it is still absent
        // after 19.8 s more and present after 8 more.
        Host.Run(19.8f);
        Assert.False(respawn.grassObj);
        Host.Run(8);
        Assert.True(respawn.grassObj);
    }

    [Fact]
    public void AKillsExpPassesSeveralLevelsUpTo99AndShowsTheGain()
    {
        MapScene scene = Join(7, 97);
        // 40,000,000 minus the 37,480,045 needed for two levels leaves 2,519,955 as exp, and level
        // 99 shows grade sprite class_ui_9.
        scene.player.GetPhotonView().RPC("OnExpUp", PhotonTargets.All, 40000000, false, 20, false);
        // 97 -> 98 takes 18,452,825 and 98 -> 99 takes 19,027,220; the rest stays as exp at 99.
        Assert.Equal(99, ObscuredPrefs.GetInt("PlayerLevel0"));
        Assert.Equal(2519955, Saved("exp"));
        Assert.Equal("99", Object.FindObjectOfType<PlayerLevelUp>().levelLabel.text);
        Assert.Equal("+40000000 Exp", scene.expLabel.text);
        Assert.Equal("class_ui_9", scene.player.GetComponent<UiTargetFollow>().targetUi.GetComponent<PlayerNameUi>().gradeSprite.spriteName);
    }

    [Fact]
    public void IdlingEightSecondsStartsARestAndEachFurtherEightHeals()
    {
        MapScene scene = Join(7);
        PlayerStat ps = Stat(scene);
        ps.curHP = 50;
        var tpc = scene.player.GetComponent<ThirdPersonController>();
        // Idling 7.5 s is not enough; by 8.1 s the rest starts without healing, 8 s later HP rises
        // by 10 (50 to 60), and any movement input ends the rest.
        Host.Run(7.5f);
        Assert.False(tpc.isRest);
        Host.Run(0.6f);
        Assert.True(tpc.isRest);
        Assert.True(scene.player.GetComponentInChildren<Animator>().GetBool("IsRest"));
        Assert.Equal(50f, (float)ps.curHP);
        Host.Run(8);
        Assert.Equal(60f, (float)ps.curHP);
        Input.SetAxis("Vertical", 1);
        Host.Frame();
        Assert.False(tpc.isRest);
    }

    [Fact]
    public void AZombieGainsOnlyFromBodiesOfItsKind()
    {
        // Animal 100 is a zombie: a body marked grassEater is eaten (destroyed) but gives no
        // points, while one not marked gives its 100.
        MapScene scene = Join(100);
        GameObject grassEater = Object.Instantiate(Food("Ragdoll", 100, 1, true));
        Meet(scene, grassEater);
        Host.Run(2.1f);
        Assert.False(grassEater);
        Assert.Equal(0, Saved("Point"));
        Meet(scene, Object.Instantiate(Food("Ragdoll", 100, 1, false)));
        Host.Run(2.1f);
        Assert.Equal(100, Saved("Point"));
    }

    [Fact]
    public void ChatLinesReachTheListsByColourAndSideAndTheDeadChatThroughTheirDieObject()
    {
        MapScene scene = Join(7);
        // No Baby0 value was saved, so no pet spawns.
        Assert.Null(scene.spawner.petObj);
        // Own lines are green with the sender's name, newest at index 0. The team line goes only
        // to the team list and sets isTeamChat; an empty line adds nothing; the input is cleared.
        Say(scene, "hi", false);
        Say(scene, "go", true);
        Say(scene, "", false);
        Assert.Equal(new[] { "[00FF00]Bambi:[-]hi", "[FFFF00]Bambi In" }, scene.chat.chatList[0..2]);
        Assert.Equal("[00FF00]Bambi:[-]go", scene.chat.teamChatList[0]);
        Assert.True(scene.game.isTeamChat);
        Assert.Equal("", scene.chatBox.inputLabel.text);

        // Another player's lines, as the network hands them to its object here: a lion's team line is not for a deer.
        GameObject other = PhotonNetwork.Instantiate("DieObject", Vector3.zero, Quaternion.identity, 0);
        PhotonView pv = other.GetPhotonView();
        pv.TransferOwnership(PhotonServer.AddRemotePlayer("u2"));
        // Remote lines carry the animal code: Rex's team line as 21 is dropped for this deer (7),
        // while Doe's team line and Rex's normal line appear in orange.
        pv.RPC("ChatRpc", PhotonTargets.All, "Rex:[-]grr", 21, true);
        pv.RPC("ChatRpc", PhotonTargets.All, "Doe:[-]yo", 7, true);
        pv.RPC("ChatRpc", PhotonTargets.All, "Rex:[-]hey", 21, false);
        pv.RPC("SystemChatRpc", PhotonTargets.All, "[FFFF00]Rex In");
        Assert.Equal(new[] { "[FFA500]Doe:[-]yo", "[00FF00]Bambi:[-]go", null }, scene.chat.teamChatList[0..3]);
        Assert.Equal(new[] { "[FFFF00]Rex In", "[FFA500]Rex:[-]hey", "[00FF00]Bambi:[-]hi" }, scene.chat.chatList[0..3]);
        // Three more lines push "hi" from index 2 to 5, and ChatLabel5 shows the same text.
        for (int i = 0; i < 3; i++) pv.RPC("SystemChatRpc", PhotonTargets.All, "x");
        Assert.Equal("[00FF00]Bambi:[-]hi", scene.chat.chatList[5]);
        Assert.Equal("[00FF00]Bambi:[-]hi", GameObject.Find("ChatLabel5").GetComponent<UILabel>().text);

        // While dead, chat goes through the die object under the system name. After 5.1 s the
        // player respawns, the die object and panel go, and the camera follows the new player.
        scene.player.SendMessage("DownDie");
        Host.Frame();
        Assert.False(scene.player);
        Assert.True(DiePanel.instance.obj.activeSelf);
        Say(scene, "help", false);
        Assert.Equal("[00FF00]TestSystem :[-]help", scene.chat.chatList[0]);
        GameObject die = scene.spawner.dieObj;
        Host.Run(5.1f);
        Assert.True(scene.player);
        Assert.False(die);
        Assert.False(DiePanel.instance.obj.activeSelf);
        Assert.Same(scene.player.transform, scene.spawner.camObj.GetComponent<FollowCamera>().target);
    }

    [Fact]
    public void AZombieUpgradesOnceForTwentyHonourAliveOrAtItsRespawn()
    {
        // Runs twice, alive and then dead, resetting the host between runs.
        foreach (bool dead in new[] { false, true })
        {
            Host.Reset();
            ObscuredPrefs.SetInt("Honor0", 10);
            MapScene scene = Join(100);
            GameObject upgraded = (GameObject)Resources.Load("Players/100");
            MapScene.RegisterPrefabs(100);
            upgraded.name = "100_Up";
            Resources.Register("Players/100_Up", upgraded);
            var button = Add<ZombieUpgrade>("ZombieUpButton");
            button.popupObj = Obj("ZombieUpPopup");
            button.popupObj.SetActive(false);
            Host.Frame();
            Assert.True(button.gameObject.activeSelf);

            Assert.True(scene.spawner.friendObject.CompareTag("Zombie"));
            GameObject old = scene.player;
            old.transform.position = new Vector3(5, 0, 5);
            // With 10 honour the upgrade is refused: the popup shows and the player object stays
            // the same.
            button.OnZombieUp();
            button.OnOk();
            Assert.True(button.popupObj.activeSelf);
            Assert.Same(old, scene.player);

            if (dead) old.SendMessage("DownDie");
            Host.Frame();
            // With 45 honour it costs 20 (to 25), destroys the old player and closes the popup.
            // Alive, the 100_Up copy takes the old position (5, 0, 5) at once; dead, it appears at
            // the respawn point after 5 s.
            ObscuredPrefs.SetInt("Honor0", 45);
            button.OnOk();
            Host.Frame();
            Assert.False(old);
            Assert.Equal(25, ObscuredPrefs.GetInt("Honor0"));
            Assert.False(button.popupObj.activeSelf);
            Assert.Equal(dead, !scene.player);
            Host.Run(dead ? 5f : 0f);
            Assert.Equal("100_Up(Clone)", scene.player.name);
            Assert.Equal(dead ? scene.spawner.spRespawnPos.position : new Vector3(5, 0, 5), scene.player.transform.position);
            // A second upgrade is refused without the popup and costs nothing.
            button.OnZombieUp();
            button.OnOk();
            Assert.False(button.popupObj.activeSelf);
            Assert.Equal(25, ObscuredPrefs.GetInt("Honor0"));
        }
    }

    [Fact]
    public void ThePlateFollowsItsPlayerWithItsHpAndTheHudBarHidesWithTheGui()
    {
        MapScene scene = Join(7);
        var zombieButton = Add<ZombieUpgrade>("ZombieUpButton");
        var bar = Add<HpBarHUD>("HpBar");
        bar.cHp = 50;
        bar.mHp = 100;
        var sign = Add<LookAtMainCam>("Sign");
        sign.transform.position = new Vector3(0, 0, 6);
        // After 0.04 s the plate sits at the player, its HP fill is 25/100, the zombie button is
        // hidden for a deer, and the sign faces the camera within 0.1 degree.
        Stat(scene).curHP = 25;
        scene.player.transform.position = new Vector3(3, 0, 4);
        Host.Run(0.04f);
        Transform plate = scene.player.GetComponent<UiTargetFollow>().targetUi;
        Assert.True(plate.position == new Vector3(3, 0, 4));
        var ui = plate.GetComponent<PlayerNameUi>();
        Assert.Equal(0.25f, ui.hpSprite.fillAmount);
        Assert.False(zombieButton.gameObject.activeSelf);
        Transform cam = scene.spawner.camObj.transform;
        Assert.True(Vector3.Angle(sign.transform.forward, cam.position - sign.transform.position) < 0.1f);

        // The HUD draws one item per OnGUI and nothing more once isGuiEnable is false.
        bar.SendMessage("OnGUI");
        Assert.Single(GUI.drawn);
        scene.game.isGuiEnable = false;
        bar.SendMessage("OnGUI");
        Assert.Single(GUI.drawn);

        // A big monster killed by a deer crowns the deer's plate; by a lion, not.
        ui.kingSprite.alpha = 0;
        // The first argument is the killer's animal code: 21 leaves the crown alpha at 0, while
        // the RPC with 7 raises it to 1.
        scene.spawner.OnPlayerToBoss(21, 120);
        Assert.Equal(0f, ui.kingSprite.alpha);
        scene.player.GetPhotonView().RPC("SetPlayerToBoss", PhotonTargets.All, 7, 120);
        Assert.Equal(1f, ui.kingSprite.alpha);
    }

    [Fact]
    public void OnlyTheMasterClientMaySetAPlayersSavedStatsOrClearItsHackFlag()
    {
        // Heck is saved as 1 before joining so its clearing can be checked.
        ObscuredPrefs.SetInt("Heck", 1);
        MapScene scene = Join(7);
        var ppc = scene.player.GetComponent<PlayerPhotonControl>();
        PhotonView view = scene.player.GetPhotonView();
        var other = new PhotonMessageInfo(PhotonServer.AddRemotePlayer("other"), 0, view);
        // Called directly with another player as sender, both methods leave the prefs untouched.
        ppc.SetStat(50, 40, 30, 20, 10, 5, other);
        ppc.SetNoHeck(other);
        Assert.Equal(0, ObscuredPrefs.GetInt("Stat_Damege0"));
        Assert.Equal(1, ObscuredPrefs.GetInt("Heck"));

        // As an RPC from the local master client the stats are saved, the first value to
        // Stat_Damege0 and the last to Honor0.
        view.RPC("SetStat", PhotonTargets.All, 50, 40, 30, 20, 10, 5);
        Assert.Equal(50, ObscuredPrefs.GetInt("Stat_Damege0"));
        Assert.Equal(5, ObscuredPrefs.GetInt("Honor0"));
        GameObject manager = Obj("RoomManager");
        manager.AddComponent<PhotonView>();
        var rooms = manager.AddComponent<RoomVisibleManager>();
        // A room manager with isHeck and heckUser set clears Heck and sets ManagerSetHeck by the
        // next frame.
        rooms.heckUser = scene.player;
        rooms.isHeck = true;
        Host.Frame();
        Assert.Equal(0, ObscuredPrefs.GetInt("Heck"));
        Assert.Equal(1, ObscuredPrefs.GetInt("ManagerSetHeck"));
    }
}
