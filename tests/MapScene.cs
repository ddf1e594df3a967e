/*
 * Builds a full map scene in code: it saves the slot, registers the network prefabs, creates the
 * camera, joystick and HUD objects, and hangs every manager on one root object. The root stays
 * inactive while the managers are added and wired, and is activated only at the end, so their
 * start-up code finds the references and HUD objects already in place. JoinRoom runs frames until
 * the spawner has made the local player. Remote adds another client's player by instantiating the
 * player prefab, giving it a remote owner and feeding it a stream as that owner would.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

// Shared by the in-map tests: the objects a map scene holds, the prefabs the spawn uses, and the room join.
public class MapScene
{
    public GameManager game;
    public TagManager tags;
    public DemoRPGMovement spawner;
    public ConnectAndJoinRandom connect;
    public ChatManager chat;
    public FriendListPopup friendList;
    public UILabel expLabel;
    public ChatInput chatBox;

    public GameObject player { get { return spawner.newPlayerObject; } }

    /// <summary>
    /// Creates a named object, optionally parented, and adds the given components in order.
    /// </summary>
    static GameObject Obj(string name, Transform parent = null, params Type[] types)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.parent = parent;
        foreach (Type t in types) go.AddComponent(t);
        return go;
    }

    static T Field<T>(GameObject go, string name, object value) where T : Component
    {
        T c = go.GetComponent<T>();
        typeof(T).GetField(name).SetValue(c, value);
        return c;
    }

    // Builds the map scene for the saved slot; animalCode is that slot's animal.
    public static MapScene Build(int animalCode, string playerName = "Bambi", int slot = 0)
    {
        // Saves the slot's name and animal code. The level is set to 1 only when none is saved, so
        // a level saved before Build is kept.
        ObscuredPrefs.SetInt("Slot", slot);
        ObscuredPrefs.SetString("PlayerName" + slot, playerName);
        ObscuredPrefs.SetInt("AnimalCode" + slot, animalCode);
        if (ObscuredPrefs.GetInt("PlayerLevel" + slot) == 0) ObscuredPrefs.SetInt("PlayerLevel" + slot, 1);
        // The prefabs are registered before the managers that instantiate them are activated.
        RegisterPrefabs(animalCode);

        var scene = new MapScene();
        var cam = Obj("Main Camera", null, typeof(Camera), typeof(FollowCamera));
        cam.tag = "MainCamera";
        Obj("Joystick", null, typeof(UIJoystick)).tag = "NGUI_JOYSTICK";
        Transform hud = Obj("HudPanel").transform;
        // Six ordinary and six team chat labels, numbered 0 to 5.
        for (int i = 0; i < 6; i++)
        {
            Obj("ChatLabel" + i, hud, typeof(UILabel));
            Obj("TeamChatLabel" + i, hud, typeof(UILabel));
        }
        foreach (string name in new[] { "PlayerLevelLabel", "PlayerExpLabel", "PlayerPointLabel" }) Obj(name, hud, typeof(UILabel));
        foreach (string name in new[] { "PlayerExpSprite", "SummonButtonFill", "PowerBtnCoolTime" }) Obj(name, hud, typeof(UISprite));
        Obj("AttackButton", hud, typeof(AttackButton));
        scene.chatBox = Obj("ChatInput", hud, typeof(ChatInput)).GetComponent<ChatInput>();
        scene.chatBox.inputLabel = Obj("ChatInputLabel", scene.chatBox.transform, typeof(UILabel)).GetComponent<UILabel>();
        // Each button names the handler it calls as a string: OnPowerBtn and OnSummonBtn.
        Obj("PowerBtn", hud, typeof(CallBackButton)).GetComponent<CallBackButton>().callBackName = "OnPowerBtn";
        Obj("SummonButton", hud, typeof(CallBackButton), typeof(UISprite)).GetComponent<CallBackButton>().callBackName = "OnSummonBtn";

        var root = new GameObject("Managers");
        // No manager starts before the root is activated at the end, so every field set below is
        // in place when they do.
        root.SetActive(false);
        scene.game = root.AddComponent<GameManager>();
        scene.tags = root.AddComponent<TagManager>();
        scene.tags.isTest = false;
        scene.chat = root.AddComponent<ChatManager>();
        root.AddComponent<AdManager>();
        root.AddComponent<PlayerFindManager>();
        root.AddComponent<ChangeScenePopup>();
        var die = root.AddComponent<DiePanel>();
        die.obj = Obj("DieObj", hud);
        // The die popup starts hidden.
        die.obj.SetActive(false);
        die.netObj = Obj("NetObj", hud);
        die.heckObj = Obj("HeckObj", hud);
        var loading = root.AddComponent<LoadingPanel>();
        loading.loadingObj = Obj("Loading", hud);
        loading.sprite = Obj("LoadingSprite", hud, typeof(UISprite)).GetComponent<UISprite>();
        var level = Obj("LevelUPObject", hud, typeof(PlayerLevelUp)).GetComponent<PlayerLevelUp>();
        level.obj = Obj("LevelUpPopup", level.transform);
        level.levelLabel = Obj("LevelUpLabel", level.transform, typeof(UILabel)).GetComponent<UILabel>();
        var exp = root.AddComponent<ExpMoveManager>();
        exp.expObj = Obj("ExpObj", hud);
        // The experience label goes to the manager and is also kept on the scene for the tests to
        // read.
        exp.expLabel = scene.expLabel = Obj("ExpLabel", exp.expObj.transform, typeof(UILabel)).GetComponent<UILabel>();
        scene.friendList = root.AddComponent<FriendListPopup>();
        Transform scroll = Obj("FriendScroll", hud, typeof(UIScrollView)).transform;
        scene.friendList.gridObj = Obj("FriendGrid", scroll, typeof(UIGrid)).transform;
        scene.friendList.listObj = Obj("FriendListObj", hud);
        scene.friendList.goodPopupObj = Obj("GoodPopup", hud);
        scene.friendList.listBtnSprite = Obj("FriendListBtn", hud, typeof(UISprite)).GetComponent<UISprite>();
        // The spawner's newPlayerObject is what the player property returns. Its respawn point and
        // camera are set before activation.
        scene.spawner = root.AddComponent<DemoRPGMovement>();
        scene.spawner.spRespawnPos = Obj("RespawnPoint").transform;
        scene.spawner.camObj = cam;
        scene.connect = root.AddComponent<ConnectAndJoinRandom>();
        root.SetActive(true);
        return scene;
    }

    // The prefabs PhotonNetwork.Instantiate loads: the player of that animal, its name plate, the living and the zombie friend entry, the die object, the ragdoll, the pet.
    public static void RegisterPrefabs(int animalCode)
    {
        GameObject p = Resources.Prefab("Players/" + animalCode, typeof(PhotonView), typeof(CharacterController), typeof(AudioSource),
            typeof(PlayerSound), typeof(BiteCheck), typeof(PlayerStat), typeof(PlayerSkill), typeof(MasterStatChecker),
            typeof(ThirdPersonController), typeof(PlayerPhotonControl), typeof(UiTargetFollow));
        // Codes above 90 are tagged ZombiePlayer: 95 gives ZombiePlayer, and 30 gives Player.
        p.tag = animalCode > 90 ? "ZombiePlayer" : "Player";
        // The body holds the animator and TagChange, which receives the animal code and the camera
        // distance vector (15, 20). PlayerPhotonControl gets the body as its sub-object.
        GameObject body = Obj("Body", p.transform, typeof(Animator), typeof(TagChange));
        body.GetComponent<TagChange>().AnimalCode = animalCode;
        body.GetComponent<TagChange>().camDist = new Vector2(15, 20);
        p.GetComponent<PlayerPhotonControl>().subObject = body;
        Obj("Ik", p.transform, typeof(RootMotion.FinalIK.GrounderQuadruped));
        body.AddComponent<CapsuleCollider>();
        GameObject skill = Obj("SkillCollider", p.transform, typeof(SkillCollider));
        // The skill collider starts inactive.
        skill.SetActive(false);
        p.GetComponent<PlayerSkill>().skillCollider = skill;
        Obj("AttackCollider", p.transform, typeof(AttackCollider));
        // The arrow object stays inactive until PlayerFindArrow's arrowObj is set.
        GameObject arrow = new GameObject("FindArrow");
        arrow.transform.parent = p.transform;
        arrow.SetActive(false);
        arrow.AddComponent<PlayerFindArrow>().arrowObj = Obj("Arrow", arrow.transform);
        arrow.SetActive(true);
        var bc = p.GetComponent<BiteCheck>();
        bc.JawPoint1 = Obj("Jaw1", p.transform);
        bc.JawPoint2 = Obj("Jaw2", p.transform);
        bc.JawPoint3 = Obj("Jaw3", p.transform);

        // The name-plate prefab, with its images object, label, and grade, king and hp sprites.
        GameObject plate = Resources.Prefab("PlayerNameUi", typeof(PhotonView), typeof(PlayerNameUi));
        var ui = plate.GetComponent<PlayerNameUi>();
        ui.imagesObj = Obj("Images", plate.transform);
        ui.label = Obj("Name", plate.transform, typeof(UILabel)).GetComponent<UILabel>();
        ui.gradeSprite = Obj("Grade", plate.transform, typeof(UISprite)).GetComponent<UISprite>();
        ui.kingSprite = Obj("King", plate.transform, typeof(UISprite)).GetComponent<UISprite>();
        ui.hpSprite = Obj("Hp", plate.transform, typeof(UISprite)).GetComponent<UISprite>();
        ui.hpBackSprite = Obj("HpBack", plate.transform, typeof(UISprite)).GetComponent<UISprite>();

        // The living and zombie friend entries share one layout, and only the zombie entry is
        // tagged Zombie. Each gets an Entry child holding its labels, sprites and fourteen button
        // or sprite objects.
        foreach (string entry in new[] { "FriendPhotonObject", "ZombieFriendPhotonObject" })
        {
            GameObject friend = Resources.Prefab(entry, typeof(PhotonView), typeof(FriendPhotonObject), typeof(FindAnimalString));
            friend.tag = entry.StartsWith("Zombie") ? "Zombie" : "Untagged";
            var f = friend.GetComponent<FriendPhotonObject>();
            f.chidsObj = Obj("Entry", friend.transform, typeof(UIDragScrollView));
            f.nameLabel = Obj("Name", f.chidsObj.transform, typeof(UILabel)).GetComponent<UILabel>();
            f.animalLabel = Obj("Animal", f.chidsObj.transform, typeof(UILabel)).GetComponent<UILabel>();
            f.rankSprite = Obj("Rank", f.chidsObj.transform, typeof(UISprite)).GetComponent<UISprite>();
            f.sexSprite = Obj("Sex", f.chidsObj.transform, typeof(UISprite)).GetComponent<UISprite>();
            // Each name serves both as the child object's name and as the public
            // FriendPhotonObject field it is stored in. A name with no such field makes GetField
            // return null, and SetValue then throws.
            foreach (string name in new[] { "btns", "addButton", "delButton", "likeOnBtn", "likeOffBtn", "badOnBtn", "badOffBtn",
                "wantBabyBtn", "impossBtn", "possBtn", "fBtn", "fCBtn", "noFightBtn", "findSprite" })
                typeof(FriendPhotonObject).GetField(name).SetValue(f, Obj(name, f.chidsObj.transform));
        }

        Resources.Prefab("DieObject", typeof(PhotonView), typeof(DieObject));
        // The deer ragdoll is the only ragdoll registered.
        Resources.Prefab("Ragdolls/Player Ragdoll_Deer", typeof(PhotonView), typeof(Ragdoll_Network));

        // The pet, with its navigation agent, and the pet's name-plate prefab.
        GameObject pet = Resources.Prefab("Pet", typeof(PhotonView), typeof(UnityEngine.AI.NavMeshAgent), typeof(PetController), typeof(UiTargetFollow));
        Obj("Body", pet.transform, typeof(Animator));
        var petUi = Resources.Prefab("PetNameUi", typeof(PhotonView), typeof(PetNmaUi)).GetComponent<PetNmaUi>();
        petUi.imagesObj = Obj("Images", petUi.transform);
        petUi.label = Obj("Name", petUi.transform, typeof(UILabel)).GetComponent<UILabel>();
        petUi.gradeSprite = Obj("Grade", petUi.transform, typeof(UISprite)).GetComponent<UISprite>();
    }

    // Another client's player as this client holds it: owned by that client, placed where its owner says.
    public static GameObject Remote(int code, Vector3 pos, string id = "foe")
    {
        // Every remote player is made from the "Players/7" prefab, so that prefab must be
        // registered first. Its animal code is then changed on TagChange.
        GameObject go = PhotonNetwork.Instantiate("Players/7", pos, Quaternion.identity, 0);
        PhotonView v = go.GetPhotonView();
        // The owner is a newly added remote player with the given id, so this client holds the
        // object as another client's.
        v.ownerId = PhotonServer.AddRemotePlayer(id).ID;
        go.GetComponentInChildren<TagChange>().AnimalCode = code;
        // A reading stream places the object at pos with identity rotation and the Idle state, as
        // its owner would send.
        PhotonServer.Serialize(v, new PhotonStream(false, pos, Quaternion.identity, CharacterState.Idle, false, false, 0f, 0, 0));
        Host.Frame();
        return go;
    }

    // Runs the frames from the scene's start to the local player standing in the room.
    public void JoinRoom()
    {
        // Runs up to 200 frames until the spawner's player exists, then two more. If the player
        // never appears, the loop stops after 200 frames and player stays null.
        for (int i = 0; i < 200 && !player; i++) Host.Frame();
        Host.Frame();
        Host.Frame();
    }
}
