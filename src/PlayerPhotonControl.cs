/*
 * Keeps one networked animal player in step over Photon. The owning client writes its position,
 * rotation, character state, animator flags, kill count and wing flag on each serialization tick.
 * Remote copies read those values, ease toward the received pose in Update and decide once whether
 * to show the wing effect. Damage, death, experience, chat, biting, dragging and stats arrive as
 * PunRPC calls, and most of them act only on the owner's copy, which then sends results back out
 * with further RPCs. Each death path spawns a ragdoll, calls PlayerStat.Die, requests a respawn
 * and destroys both the player and its name UI across the network.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class PlayerPhotonControl : Photon.MonoBehaviour
{
    ThirdPersonController _thirdPersonController;

    PlayerStat ps;

    Animator animT;

    BiteCheck bc;

    public SkinnedMeshRenderer smr;

    public GameObject subObject;

    RootMotion.FinalIK.GrounderQuadruped gq;

    /// <summary>
    /// Wing effect flag for the current save slot on the owner, overwritten from the stream on
    /// remote copies; remotes show the wing effect only for a value of exactly 1.
    /// </summary>
    int wingE;

    /// <summary>
    /// Set once a remote copy has received three packets and made its single wing-effect decision;
    /// receiveCount counts packets until then.
    /// </summary>
    bool isEffectCheck;

    /// <summary>
    /// Final-blow kills by this instance; OnExpUp broadcasts the hunter notice when it reaches
    /// exactly 15.
    /// </summary>
    int killStreak;

    PlayerSound playerSound;

    /// <summary>
    /// Mirrors the ObscuredPrefs key "Heck"; SetNoHeck from the master client resets it to zero.
    /// </summary>
    public int hack;

    /// <summary>
    /// Rest flag received from the owner; remote copies switch the grounder IK off while it is
    /// true.
    /// </summary>
    bool isRest;

    int receiveCount;

    bool isEasterEgg_HopeTree;

    public bool isZombie;

    /// <summary>
    /// False until this owner takes its first damage RPC; a lethal first hit leaves 1 HP instead of
    /// killing.
    /// </summary>
    bool hasBeenHit;

    PhotonView dragObj;

    /// <summary>
    /// Latest pose received from the owner; remote copies lerp toward it in Update.
    /// </summary>
    Vector3 correctPlayerPos = Vector3.zero; 
    Quaternion correctPlayerRot = Quaternion.identity; 

    /// <summary>
    /// Seconds of spawn protection, counted down on the owner only; both damage RPCs ignore hits
    /// while it is above zero.
    /// </summary>
    ObscuredFloat invincibilityTime = 3f;

    public GameObject skillEffect;

    public string ragdollName = "Player Ragdoll_Deer";

    GameObject runEffect;

    public float ragdollUpGap = 1;

    public float bloodRandomRange = 1;

    /// <summary>
    /// Radius within which teammates get a share of a final blow's experience; SetExpDist changes
    /// it and boss kills replace it with 9999.
    /// </summary>
    ObscuredFloat ExpDist = 15f;

    void Awake()
    {
        // Later code uses these cached components without checks, so each must be on this object
        // or, for the Animator and grounder, on a child.
        _thirdPersonController = GetComponent<ThirdPersonController>();
        animT = GetComponentInChildren<Animator>();
        bc = GetComponent<BiteCheck>();
        ps = GetComponent<PlayerStat>();
        gq = GetComponentInChildren<RootMotion.FinalIK.GrounderQuadruped>();
        playerSound = GetComponent<PlayerSound>();
    }

    void Start()
    {
        smr = GetComponentInChildren<SkinnedMeshRenderer>();

        // Remote copies lose input and their CharacterController, so only the network pose applied
        // in Update moves them.
        if (!photonView.isMine)
        {
            _thirdPersonController.isControllable = false;
            GetComponent<CharacterController>().enabled = false;
        }
        else
        {
            MineInit();
        }
    }

    void MineInit()
    {
        // Points the scene's buttons at this player so their callbacks reach the local owner; Find
        // returns null and this throws if any named object is missing.
        GameObject.Find("AttackButton").GetComponent<AttackButton>().callBackObject = gameObject;
        GameObject.Find("PowerBtn").GetComponent<CallBackButton>().callBackObject = gameObject;
        GameObject.Find("SummonButton").GetComponent<CallBackButton>().callBackObject = gameObject;

        hack = ObscuredPrefs.GetInt("Heck");

        ps.Init();

        // Animal codes of 90 and above mark a zombie, which changes how OnExpUp halves experience.
        if (TagManager.instans.MyAnimalCode >= 90)
        {
            isZombie = true; 
        }

        // Sends name, animal code, sex and level to every client through the Init RPC on the
        // shared friend object.
        DemoRPGMovement.instance.friendObject.GetPhotonView().RPC("Init", PhotonTargets.All, (string)ps.playerName, (int)TagManager.instans.MyAnimalCode, (int)ps.sex, (int)ps.level);

        wingE = ObscuredPrefs.GetInt("wingE" + GameManager.instans.slot);

        // Any positive value turns the wing on locally, while remote copies only turn it on for
        // exactly 1.
        if (wingE > 0)
        {
            gameObject.SendMessage("SetOnEffect_Wing", SendMessageOptions.DontRequireReceiver);
        }
    }


    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        // The read side must take values in exactly this write order (position, rotation, state,
        // IsRest, IsEat, Speed, kill count, wing flag); changing one side alone misaligns every
        // cast that follows.
        if (stream.isWriting)
        {
            stream.SendNext(transform.position);
            stream.SendNext(transform.rotation);
            stream.SendNext(_thirdPersonController._characterState);
            stream.SendNext(animT.GetBool("IsRest"));
            stream.SendNext(animT.GetBool("IsEat"));
            stream.SendNext(animT.GetFloat("Speed"));
            stream.SendNext((int)ps.killCount);
            stream.SendNext(wingE);
        }
        else
        {
            correctPlayerPos = (Vector3)stream.ReceiveNext();
            correctPlayerRot = (Quaternion)stream.ReceiveNext();
            _thirdPersonController._characterState = (CharacterState)stream.ReceiveNext();
            isRest = (bool)stream.ReceiveNext();
            animT.SetBool("IsRest", isRest);
            animT.SetBool("IsEat", (bool)stream.ReceiveNext());
            animT.SetFloat("Speed", (float)stream.ReceiveNext());
            ps.killCount = (int)stream.ReceiveNext();
            wingE = (int)stream.ReceiveNext();

            // Packets 1 and 2 only raise receiveCount; packet 3 applies the wing effect if wingE
            // is 1 and sets isEffectCheck, so the check never runs again.
            if (!isEffectCheck)
            {
                receiveCount++;
                if (receiveCount >= 3)
                {
                    if (wingE == 1)
                    {
                        gameObject.SendMessage("SetOnEffect_Wing", SendMessageOptions.DontRequireReceiver);
                    }

                    isEffectCheck = true;
                }
            }
        }
    }

    void Update()
    {
        if (!photonView.isMine)
        {
            // Each frame closes a share of deltaTime times 5 of the gap; at 60 fps that is about
            // 8% of the remaining distance per frame.
            transform.position = Vector3.Lerp(transform.position, correctPlayerPos, Time.deltaTime * 5);
            transform.rotation = Quaternion.Lerp(transform.rotation, correctPlayerRot, Time.deltaTime * 5);

            // A gap of 10 units or more snaps straight to the received position instead of
            // sliding.
            if (Vector3.Distance(transform.position, correctPlayerPos) >= 10)
            {
                transform.position = correctPlayerPos;
            }

            gq.gameObject.SetActive(!isRest);
        }
        else
        {
            // The timer can go slightly below zero, which still counts as expired.
            if (invincibilityTime > 0)
            {
                invincibilityTime -= Time.deltaTime;
            }

            // Sends the HP fraction to the name UI every frame; for example, 30 of 120 HP sends
            // 0.25.
            ps.NameUiObj.SendMessage("SetHpFill", ps.curHP / ps.GetMaxHp(), SendMessageOptions.DontRequireReceiver);
        }
    }


    void SetHopeTree(bool isOn)
    {
        isEasterEgg_HopeTree = isOn;
    }

    void OnChat(string text)
    {
        // With the HopeTree flag set through SetHopeTree, the exact text "Apple" only writes a log
        // line, and the message is sent either way.
        if (isEasterEgg_HopeTree)
        {
            if (text == "Apple")
            {
                Debug.Log("isEasterEgg_HopeTree");
            }
        }

        // The name and separator are added here once; each receiver's ChatRpc then adds its own
        // leading tag.
        text = ps.playerName + ":[-]" + text;

        // Goes to all clients, including the sender; the team-chat flag is passed through to
        // ChatManager unchanged.
        photonView.RPC("ChatRpc", PhotonTargets.All, text, (int)TagManager.instans.MyAnimalCode, GameManager.instans.isTeamChat);
    }

    void OnSystemChat()
    {
        // Reads the name saved for the current slot rather than ps.playerName.
        string inText = "[FFFF00]" + ObscuredPrefs.GetString("PlayerName" + GameManager.instans.slot) + " In";

        photonView.RPC("SystemChatRpc", PhotonTargets.All, inText);
    }

    void OnSuperKillChat()
    {
        string noticeText = "[FF0000]Attention! [" + ps.playerName + "] became a cruel hunter";

        photonView.RPC("SystemChatRpc", PhotonTargets.All, noticeText);
    }

    [PunRPC]
    public void ChatRpc(string text, int animalCode, bool isTeamChat)
    {
        // isMine is true only on the sender's own client, so the sender sees its line with a
        // different leading tag than everyone else.
        if (photonView.isMine)
        {
            text = "[00FF00]" + text;
        }
        else
        {
            text = "[FFA500]" + text;
        }

        ChatManager.instans.OnChatCheck(text, animalCode, isTeamChat);
    }

    [PunRPC]
    public void SystemChatRpc(string text)
    {
        ChatManager.instans.OnSystemChat(text);
    }

    [PunRPC]
    public void SetKing(bool isOn)
    {
        // Relays the flag to the name UI's own PhotonView, which sends SetKingSprite to all
        // clients.
        ps.NameUiObj.GetPhotonView().RPC("SetKingSprite", PhotonTargets.All, isOn);
    }

    [PunRPC]
    public void OnRagdoll(int vId)
    {
        // Created as a scene object, which PUN only allows on the master client, then handed to
        // this player's owner.
        GameObject newRagdoll = PhotonNetwork.InstantiateSceneObject("Ragdolls/" + ragdollName, transform.position + Vector3.up * ragdollUpGap, transform.rotation, 0, null);

        newRagdoll.GetPhotonView().TransferOwnership(photonView.owner);

        // Tells the owner of view vId to point its ragdoll camera at the new ragdoll, passing the
        // ragdoll's view ID.
        PhotonView friendView = PhotonView.Find(vId);
        friendView.RPC("RagdollCamSet", friendView.owner, newRagdoll.GetComponent<PhotonView>().viewID);
    }

    public void OnMyRagdoll()
    {
        // Owner-side variant used by PlayerDie and DownDie: the owner instantiates the ragdoll
        // itself, and the camera is set locally with SendMessage instead of an RPC.
        GameObject newRagdoll = PhotonNetwork.Instantiate("Ragdolls/" + ragdollName, transform.position + Vector3.up * ragdollUpGap, transform.rotation, 0);

        newRagdoll.GetPhotonView().TransferOwnership(photonView.owner);

        FriendPhotonObject.instance.SendMessage("MyRagdollCamSet", newRagdoll.GetPhotonView().viewID);
    }

    [PunRPC]
    public void OnEatDieRagdoll(int vId, int monVid)
    {
        // Reached on the master client from EatDie; this ragdoll keeps scene ownership and passes
        // the eater's view ID to OnEatDragged on every client.
        GameObject newRagdoll = PhotonNetwork.InstantiateSceneObject("Ragdolls/" + ragdollName, transform.position + Vector3.up * ragdollUpGap, transform.rotation, 0, null);

        PhotonView friendView = PhotonView.Find(vId);
        friendView.RPC("RagdollCamSet", friendView.owner, newRagdoll.GetComponent<PhotonView>().viewID);


        newRagdoll.GetComponent<PhotonView>().RPC("OnEatDragged", PhotonTargets.All, monVid);
    }

    void SetExpDist(float dist)
    {
        ExpDist = dist;
    }

    [PunRPC]
    public void OnExpUp(int exp, bool finalAttacker, int animalCode, bool isBossDie = false)
    {
        // Only the owning client awards experience, so callers send this RPC to the owner.
        if (!photonView.isMine)
        {
            return;
        }

        float shareDist = ExpDist;
        if (isBossDie)
        {
            shareDist = 9999f;
        }

        // Zombie halving applies only to victim codes 0 to 30: code 99 halves victims below 20,
        // and any other zombie halves victims of 20 and above, using integer division (25 becomes
        // 12).
        if (isZombie)
        {
            if (animalCode >= 0 && animalCode <= 30)
            {
                if (TagManager.instans.MyAnimalCode == 99)
                {
                    if (animalCode < 20)
                    {
                        exp = exp / 2;
                    }
                }
                else
                {
                    if (animalCode >= 20)
                    {
                        exp = exp / 2;
                    }
                }
            }
        }

        ps.SetExpAndPoint(exp);

        ExpMoveManager.instance.OnExp(exp);

        // Only the killing blow records the kill and shares experience; shared calls pass
        // finalAttacker false, so they never share again.
        if (finalAttacker)
        {
            GameObject[] tagGameObjects = GameObject.FindGameObjectsWithTag("TE");

            // Kill counter kept per victim animal code and per save slot.
            int killCount = ObscuredPrefs.GetInt("KillCode" + animalCode + "/" + GameManager.instans.slot) + 1;
            ObscuredPrefs.SetInt("KillCode" + animalCode + "/" + GameManager.instans.slot, killCount);

            ps.KillUp();

            for (int i = 0; i < tagGameObjects.Length; i++)
            {
                // The null check skips destroyed objects, and each "TE" object's parent is
                // expected to hold a PhotonView. In-range teammates get a third, truncated: 100
                // experience gives 33.
                if (tagGameObjects[i] && Vector3.Distance(transform.position, tagGameObjects[i].transform.position) <= shareDist)
                {
                    PhotonView teammateView = tagGameObjects[i].transform.parent.gameObject.GetPhotonView();

                    teammateView.RPC("OnExpUp", teammateView.owner, (int)(exp / 3f), false, animalCode, isBossDie);
                }
            }

            // The dragon (110) and 120-and-above counters stop saving at 999; codes 120 and above
            // also broadcast SetPlayerToBoss.
            if (animalCode == 110)
            {
                int dragonCount = ObscuredPrefs.GetInt("DragonKill" + GameManager.instans.slot) + 1;

                if (dragonCount < 1000)
                {
                    ObscuredPrefs.SetInt("DragonKill" + GameManager.instans.slot, dragonCount);
                }

            }
            else if (animalCode >= 120)
            {
                int bigMonsterCount = ObscuredPrefs.GetInt("BigMonster" + GameManager.instans.slot) + 1;

                if (bigMonsterCount < 1000)
                {
                    ObscuredPrefs.SetInt("BigMonster" + GameManager.instans.slot, bigMonsterCount);
                }

                photonView.RPC("SetPlayerToBoss", PhotonTargets.All, (int)TagManager.instans.MyAnimalCode, animalCode);
            }


            killStreak++;

            // The equality check fires the notice once per instance, and later kills pass 15
            // without repeating it.
            if (killStreak == 15)
            {
                OnSuperKillChat();
            }
        }
    }

    [PunRPC]
    void SetPlayerToBoss(int AnimCode, int KillCode)
    {
        DemoRPGMovement.instance.OnPlayerToBoss(AnimCode, KillCode);
    }

    [PunRPC]
    void OnAttackDam(float damage, int viewId)
    {
        // The blood effect appears on every copy, shifted by one random value on both axes so it
        // falls along a diagonal.
        float random = Random.Range(-bloodRandomRange, bloodRandomRange);

        Instantiate(Resources.Load("Effect/BloodEffect"), transform.position + Vector3.forward * random + Vector3.left * random, Quaternion.identity);

        // Only the owner applies damage, and never during spawn protection or when already at 0
        // HP.
        if (invincibilityTime > 0 || !photonView.isMine || ps.curHP <= 0)
        {
            return;
        }

        // Defence is a flat reduction with a floor of 1, so 10 damage against 15 defence still
        // deals 1.
        float resultDam = damage - ps.GetDefence();

        if (resultDam <= 1)
        {
            resultDam = 1;
        }

        if (!DemoRPGMovement.instance.isCamPlayer)
        {
            DemoRPGMovement.instance.OnCamPlayerTarget();
        }

        ps.curHP -= resultDam;

        // With 50 HP, a first hit of 80 leaves 1 HP; because hasBeenHit is set afterward, a
        // following hit of 5 kills.
        if (ps.curHP <= 0)
        {
            if (!hasBeenHit)
            {
                ps.curHP = 1;
            }
            else
            {
                PlayerDie(viewId);
            }
        }

        hasBeenHit = true;
    }

    [PunRPC]
    void OnSkillDam(float damage, int viewId)
    {
        // Same as OnAttackDam, except that a hit which does not kill also plays the controller's
        // hit reaction.
        float random = Random.Range(-bloodRandomRange, bloodRandomRange);

        Instantiate(Resources.Load("Effect/BloodEffect"), transform.position + Vector3.forward * random + Vector3.left * random, Quaternion.identity);

        if (invincibilityTime > 0 || !photonView.isMine || ps.curHP <= 0)
        {
            return;
        }

        float resultDam = damage - ps.GetDefence();

        if (resultDam <= 1)
        {
            resultDam = 1;
        }

        if (!DemoRPGMovement.instance.isCamPlayer)
        {
            DemoRPGMovement.instance.OnCamPlayerTarget();
        }

        ps.curHP -= resultDam;

        if (ps.curHP <= 0)
        {
            if (!hasBeenHit)
            {
                ps.curHP = 1;
            }
            else
            {
                PlayerDie(viewId);
            }
        }
        else
        {
            _thirdPersonController.OnHit();
        }

        hasBeenHit = true;
    }

    void PlayerDie(int viewId)
    {
        // The ragdoll and stat death come first while the object still exists; the destroys come
        // last because they remove this component.
        OnMyRagdoll();

        ps.Die();

        // If the map manager is absent, the exception is logged and the death still completes.
        try
        {
            SpecialMapManager.instance.photonView.RPC("OnKillUp", PhotonTargets.MasterClient, (int)TagManager.instans.MyAnimalCode);
        }
        catch
        {
            Debug.Log("NoSpMap_Er");
        }

        try
        {
            // The killer's owner gets this player's death experience as final attacker, and PvPWin
            // only when a FightManager exists; any failure is logged so the death still completes.
            PhotonView killerView = PhotonView.Find(viewId);

            killerView.RPC("OnExpUp", killerView.owner, ps.GetDieExpPoint(), true, (int)TagManager.instans.MyAnimalCode, false);
            if (FightManager.instance) killerView.RPC("PvPWin", killerView.owner);
        }
        catch
        {
            Debug.Log("OnExpUp Erro");
        }

        DemoRPGMovement.instance.SendMessage("DieObjectInstaniate", transform.position, SendMessageOptions.DontRequireReceiver);

        GameManager.instans.Respawn();

        // The name UI is destroyed network-wide through UiTargetFollow's reference before the
        // player itself.
        PhotonNetwork.Destroy(gameObject.GetComponent<UiTargetFollow>().targetUi.gameObject);
        PhotonNetwork.Destroy(gameObject);
    }

    void DownDie()
    {
        // The same sequence as PlayerDie without crediting a killer; non-owner copies return here.
        if (!photonView.isMine)
        {
            return;
        }

        OnMyRagdoll();

        ps.Die();

        try
        {
            SpecialMapManager.instance.photonView.RPC("OnKillUp", PhotonTargets.MasterClient, (int)TagManager.instans.MyAnimalCode);
        }
        catch
        {
            Debug.Log("NoSpMap_Er");
        }

        DemoRPGMovement.instance.SendMessage("DieObjectInstaniate", transform.position, SendMessageOptions.DontRequireReceiver);

        GameManager.instans.Respawn();

        PhotonNetwork.Destroy(gameObject.GetComponent<UiTargetFollow>().targetUi.gameObject);
        PhotonNetwork.Destroy(gameObject);
    }

    [PunRPC]
    public void EatDie(int viewId)
    {
        // Asks the master client to spawn the ragdoll, passing the local friend view for the
        // camera and the eater's view ID.
        photonView.RPC("OnEatDieRagdoll", PhotonTargets.MasterClient, FriendPhotonObject.instance.photonView.viewID, viewId);

        ps.Die();

        DemoRPGMovement.instance.SendMessage("DieObjectInstaniate", transform.position, SendMessageOptions.DontRequireReceiver);

        GameManager.instans.Respawn();

        PhotonNetwork.Destroy(gameObject.GetComponent<UiTargetFollow>().targetUi.gameObject);
        PhotonNetwork.Destroy(gameObject);
    }

    public void OnZombieUp()
    {
        // The effect is a plain local Instantiate at this position on each client, so it stays
        // after the player is destroyed.
        photonView.RPC("OnZombieUpEffect", PhotonTargets.All);

        PhotonNetwork.Destroy(gameObject.GetComponent<UiTargetFollow>().targetUi.gameObject);
        PhotonNetwork.Destroy(gameObject);

    }

    [PunRPC]
    void OnZombieUpEffect()
    {
        Instantiate(Resources.Load("Effect/ZombieUpEffect"), transform.position, Quaternion.identity);
    }

    public void TaggetDragged(GameObject obj)
    {
        PhotonView dragTg = obj.GetComponent<PhotonView>();

        // Ownership is taken for any object passed in, but only Ragdoll-tagged ones are stored in
        // dragObj and sent OnDragged.
        dragTg.TransferOwnership(PhotonNetwork.player);

        if (obj.CompareTag("Ragdoll"))
        {
            dragObj = dragTg;

            dragTg.RPC("OnDragged", PhotonTargets.All, photonView.viewID);
        }
    }

    public void TaggetUnDragged(GameObject obj)
    {
        // dragObj is cleared for any object, while UnDragged is sent only for Ragdoll or UnRagdoll
        // tags.
        dragObj = null;
        PhotonView dragTg = obj.GetComponent<PhotonView>();

        if (obj.CompareTag("Ragdoll") || obj.CompareTag("UnRagdoll"))
        {
            dragTg.RPC("UnDragged", PhotonTargets.All, photonView.viewID);
        }
    }

    public void TeamSummon()
    {
        GameObject[] tagGameObjects = GameObject.FindGameObjectsWithTag("TE");

        for (int i = 0; i < tagGameObjects.Length; i++)
        {
            // Each "TE" object's parent owner is told to use this player's view ID as its summon
            // target.
            PhotonView teammateView = tagGameObjects[i].transform.parent.GetComponent<PhotonView>();

            teammateView.RPC("SetSummonTarget", teammateView.owner, photonView.viewID);
        }
    }

    [PunRPC]
    void SetSummonTarget(int vId)
    {
        _thirdPersonController.SetSummon(vId);
    }

    [PunRPC]
    void OnAnimSet(int animState)
    {
        _thirdPersonController.SetTriggerStyleInt(animState);

        // The value 3 is what PlayerSkill sends for skill animations; other states set the trigger
        // with no sound.
        if (animState == (int)CharacterState.Attack)
        {
            playerSound.AttackSoundPlayOneShot();
        }
        else if (animState == 3)
        {
            playerSound.SkillSoundPlayOneShot();
        }
    }

    [PunRPC]
    void SetBite(int weight, int bitePlayer)
    {
        // After BiteCheck updates on the copy that got this call, its full bite state is broadcast
        // so every copy matches.
        bc.SetBite(weight, bitePlayer);

        photonView.RPC("SetBiteInfo", PhotonTargets.All, bc.weight, bc.bitePlayer1, bc.bitePlayer2, bc.bitePlayer3);
    }

    [PunRPC]
    void UnBite(int weight, int bitePlayer)
    {
        bc.UnBite(weight, bitePlayer);

        photonView.RPC("SetBiteInfo", PhotonTargets.All, bc.weight, bc.bitePlayer1, bc.bitePlayer2, bc.bitePlayer3);
    }

    [PunRPC]
    void SetBiteInfo(int weight, int bitePlayer1, int bitePlayer2, int bitePlayer3)
    {
        bc.weight = weight;
        bc.bitePlayer1 = bitePlayer1;
        bc.bitePlayer2 = bitePlayer2;
        bc.bitePlayer3 = bitePlayer3;
    }

    [PunRPC]
    void SkindEnable(bool isOn)
    {
        // Mesh, wing and collider change on every copy, while the name UI and camera option change
        // only on the owner.
        smr.enabled = isOn;
        smr.gameObject.SetActive(isOn);
        gameObject.SendMessage("OnOffWing", isOn, SendMessageOptions.DontRequireReceiver);
        subObject.GetComponent<CapsuleCollider>().enabled = isOn;

        if (photonView.isMine)
        {
            ps.NameUiEnable(isOn);

            if (isOn)
            {
                subObject.SendMessage("SetCamOption", SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    [PunRPC]
    void InstantiateEffect()
    {
        Instantiate(skillEffect, transform.position, Quaternion.identity);
    }

    [PunRPC]
    void RunEffectActive(bool isOn)
    {
        if (isOn)
        {
            // An existing effect is destroyed first so repeated calls do not stack; the new one is
            // parented at local zero so it follows the player.
            if (runEffect)
            {
                Destroy(runEffect);
            }

            runEffect = Instantiate(skillEffect, Vector3.zero, Quaternion.identity);

            runEffect.transform.parent = transform;

            runEffect.transform.localPosition = Vector3.zero;
        }
        else
        {
            Destroy(runEffect);
        }
    }

    [PunRPC]
    void SendStat()
    {
        // Sends the current PlayerStat values, cast to int and long, so SetStat can copy them into
        // PlayerStat on each client.
        photonView.RPC("SetStat", PhotonTargets.All, (int)ps.Stat_Damege, (int)ps.Stat_SkillDamege, (int)ps.Stat_Defance, (int)ps.Stat_Speed, (int)ps.Stat_Hp, (int)ps.honor, (int)ps.level, (long)ps.exp, (long)ps.point, (long)ps.cashPoint);
    }

    [PunRPC]
    void SetStat(int Stat_Damege, int Stat_SkillDamege, int Stat_Defance, int Stat_Speed, int Stat_Hp, int honor, int level, long exp, long point, long cashPoint)
    {
        ps.Stat_Damege = Stat_Damege;
        ps.Stat_SkillDamege = Stat_SkillDamege;
        ps.Stat_Defance = Stat_Defance;
        ps.Stat_Speed = Stat_Speed;
        ps.Stat_Hp = Stat_Hp;
        ps.honor = honor;
        ps.level = level;
        ps.exp = exp;
        ps.point = point;
        ps.cashPoint = cashPoint;
    }

    [PunRPC]
    public void PvPWin()
    {
        FightManager.instance.OnWin();
    }

    [PunRPC]
    public void SetNoHeck(PhotonMessageInfo info)
    {
        // Runs only if the master client sent it; it clears "Heck", rereads it into hack and saves
        // a ManagerSetHeck marker.
        if (!info.sender.isMasterClient)
        {
            return;
        }

        ObscuredPrefs.SetInt("Heck", 0);
        hack = ObscuredPrefs.GetInt("Heck");
        ObscuredPrefs.SetInt("ManagerSetHeck", 1);
    }

    [PunRPC]
    public void SetStat(int damage, int defance, int speed, int maxHp, int skilldam, int honor, PhotonMessageInfo info)
    {
        // This SetStat overload differs by parameter list; it accepts only the master client and
        // writes saved prefs for the current slot, not the live PlayerStat values.
        if (!info.sender.isMasterClient)
        {
            return;
        }

        int slot = GameManager.instans.slot;

        ObscuredPrefs.SetInt("Stat_Damege" + slot, damage);
        ObscuredPrefs.SetInt("Stat_SkillDamege" + slot, skilldam);
        ObscuredPrefs.SetInt("Stat_Defance" + slot, defance);
        ObscuredPrefs.SetInt("Stat_Speed" + slot, speed);
        ObscuredPrefs.SetInt("Stat_Hp" + slot, maxHp);
        ObscuredPrefs.SetInt("Honor" + slot, honor);
    }
}
