/*
 * Exercises combat on a joined map from the local deer's side. Join edits the deer, ragdoll and
 * jaw prefabs before JoinRoom spawns the player. The tests then act the way the game does:
 * collider messages to the player's children, UI buttons by name, and RPCs on photon views.
 * Results come from the RPCs recorded by PhotonServer, saved counters in ObscuredPrefs, transforms
 * and labels. Players made by MapScene.Remote serve as foes (code 3) or team mates (code 7, like
 * the deer).
 */
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

public class CombatTests : GameTest
{
    /// <summary>
    /// Filled by Join, which every test calls first.
    /// </summary>
    MapScene s;
    GameObject me;
    PhotonView mv;
    ThirdPersonController tpc;

    // Deer (7) at (0,0,-2) facing +z: damage 10, skill 20, 100 HP.
    void Join()
    {
        s = MapScene.Build(7);
        // The deer, ragdoll and jaw prefabs are edited before JoinRoom, so the player spawned
        // afterwards and the objects made during play copy these settings.
        var p = (GameObject)Resources.Load("Players/7");
        var ps = p.GetComponent<PlayerStat>();
        ps.damage = 10; ps.skillDam = 20; ps.maxHP = 100; ps.speed = 6;
        p.GetComponent<PlayerPhotonControl>().skillEffect = Resources.Prefab("Fx");
        p.transform.Find("SkillCollider").gameObject.SetActive(true);
        Obj("Mesh", p.transform).AddComponent<SkinnedMeshRenderer>();
        var rag = Resources.Prefab("Ragdolls/Player Ragdoll_Deer", typeof(PhotonView), typeof(Ragdoll_Network), typeof(EatObject), typeof(CapsuleCollider), typeof(Rigidbody));
        rag.tag = "Ragdoll";
        var e = rag.GetComponent<EatObject>();
        // maxExpPoint 20 over eatCount 2 is what the eating test sees as 10 points per bite.
        e.maxExpPoint = 20;
        e.eatCount = 2;
        GameObject jaw = Resources.Prefab("JawObjs/TestJaw1", typeof(PhotonView), typeof(JawSet), typeof(Set_Ragdoll));
        jaw.GetComponent<JawSet>().point = Obj("Point", jaw.transform);
        s.spawner.spRespawnPos.position = new Vector3(0, 0, -2);
        s.JoinRoom();
        me = s.player;
        mv = me.GetPhotonView();
        tpc = me.GetComponent<ThirdPersonController>();
    }

    [Fact]
    public void AttackHitsTheTargetWithMasterBonusIgnoresRepeatsAndDragsABodyWithNoTarget()
    {
        ObscuredPrefs.SetInt("Stat_Damege0", 5);
        ObscuredPrefs.SetInt("Honor0", 1000);
        ObscuredPrefs.SetInt("Master3/0", 2);
        Join();
        // Biting is switched off so the press below makes a plain attack; the bite test keeps the
        // setting Join leaves.
        tpc.isBiteAnimal = false;
        Host.Run(1.5f);
        GameObject foe = MapScene.Remote(3, new Vector3(2, 0, -2));
        // Trigger messages go to the player's AttackCollider child, as a physics callback would,
        // carrying the foe's body capsule.
        Trigger("AttackCollider", "OnTriggerEnter", Body(foe));
        Assert.Same(Body(foe).gameObject, tpc.targetObj);

        // The second press lands while the first attack is still under way and must add no second
        // OnAnimSet.
        Press();
        Press();
        Assert.Single(Rpcs("OnAnimSet"));
        // The foe at (2, 0, -2) lies due +x of the player at (0, 0, -2), so the attack turns the
        // player to face +x.
        Assert.True(me.transform.forward.x > 0.99f);
        // Damage leaves only when OnAttack arrives, as one OnAttackDam on the foe's view.
        me.SendMessage("OnAttack");
        PhotonRpc hit = Rpcs("OnAttackDam").Single();
        Assert.Same(foe.GetPhotonView(), hit.view);
        Assert.Equal(15.5f, (float)hit.args[0], 3); // 10 + 5*3% + 1000*0.003 + 2*5%
        me.SendMessage("OnAttackFinish");

        Trigger("AttackCollider", "OnTriggerExit", Body(foe));
        // After the foe leaves the collider, a body owned by the foe's owner enters it, and a
        // press with no target is expected to drag the body and retag it UnRagdoll.
        GameObject body = NewBody(new Vector3(0, 0, -1), foe.GetPhotonView().owner);
        Trigger("AttackCollider", "OnTriggerEnter", body.GetComponent<Collider>());
        Host.Run(1.4f);
        Press();
        Assert.Same(body, tpc.tempDragObj);
        Assert.Equal("UnRagdoll", body.tag);
        me.transform.position = new Vector3(5, 0, 5);
        Host.Frame();
        // Moved to (5, 0, 5), the player pulls the dragged body along to exactly 1 unit away
        // within one frame.
        Assert.Equal(1f, Vector3.Distance(me.transform.position, body.transform.position), 3);
        Host.Run(1.4f);
        // A later press lets go: after the move to (9, 0, 9) the body stays behind, more than 5
        // units off.
        Press();
        Assert.Null(tpc.tempDragObj);
        me.transform.position = new Vector3(9, 0, 9);
        Host.Frame();
        Assert.True(Vector3.Distance(me.transform.position, body.transform.position) > 5);
    }

    [Fact]
    public void PowerSkillsChargeTurnOrStrikeInPlaceAndCoolDown()
    {
        ObscuredPrefs.SetInt("Stat_Damege0", 5);
        ObscuredPrefs.SetInt("Stat_SkillDamege0", 10);
        ObscuredPrefs.SetInt("Honor0", 1000);
        ObscuredPrefs.SetInt("Master3/0", 2);
        Join();
        GameObject foe = MapScene.Remote(3, new Vector3(0, 0, 3));
        var wood = Obj("Tree").AddComponent<BoxCollider>();
        wood.tag = "WOOD";
        var skill = me.GetComponent<PlayerSkill>();
        UISprite fill = GameObject.Find("PowerBtnCoolTime").GetComponent<UISprite>();

        Click("PowerBtn"); // RunAttack
        Host.Run(0.1f);
        // Within 0.1 s the charge carries the player from z = -2 past -0.5.
        Assert.True(me.transform.position.z > -0.5f);
        Trigger("SkillCollider", "OnTriggerEnter", Body(foe));
        // The WOOD collider is hit too, yet only three OnSkillDam are counted below, one per skill
        // on the foe.
        Trigger("SkillCollider", "OnTriggerEnter", wood);
        Host.Frame();
        me.SendMessage("OnSkillAttack");
        me.SendMessage("OnSkillEnd");
        // Right after the skill the cooldown gauge is nearly empty, and a click during it must not
        // count a second power attack.
        Assert.True(fill.fillAmount < 0.1f);
        Click("PowerBtn");
        Assert.Equal(1, Pref("PowerAttackCount0"));
        // After 7.1 s the gauge is full again and the next skill can be used.
        Host.Run(7.1f);
        Assert.Equal(1f, fill.fillAmount, 3);

        // The skill kind is set directly: BackAttack turns the player round, so its forward ends
        // opposite to before.
        skill._skillState = PlayerSkill.SKILL_STATE.BackAttack;
        Vector3 ahead = me.transform.forward;
        Click("PowerBtn");
        Assert.True(Vector3.Dot(ahead, me.transform.forward) < -0.99f);
        Trigger("SkillCollider", "OnTriggerEnter", Body(foe));
        me.SendMessage("OnSkillAttack");
        me.SendMessage("OnSkillEnd");
        Host.Run(7.1f);

        // PowerAttack strikes in place: half a second later the player has not moved.
        skill._skillState = PlayerSkill.SKILL_STATE.PowerAttack;
        Vector3 at = me.transform.position;
        Click("PowerBtn");
        Trigger("SkillCollider", "OnTriggerEnter", Body(foe));
        Host.Run(0.5f);
        me.SendMessage("OnSkillAttack");
        Assert.Equal(at, me.transform.position);

        PhotonRpc[] hits = Rpcs("OnSkillDam");
        Assert.Equal(3, hits.Length);
        Assert.All(hits, h => Assert.Equal(27f, (float)h.args[0], 3)); // 20 + 10*1% + 1000*0.003 + 2*5%
        // Each of the three skills sends one OnAnimSet whose first argument is 3, and each counts
        // one power attack.
        Assert.Equal(3, Rpcs("OnAnimSet").Count(r => (int)r.args[0] == 3));
        Assert.Equal(3, Pref("PowerAttackCount0"));
    }

    [Fact]
    public void BlowsSpareTheNewbornAndTheFirstTouchThenKillAndThePlayerRespawns()
    {
        ObscuredPrefs.SetInt("DieCount0", 4);
        ObscuredPrefs.SetInt("Honor0", 10);
        ObscuredPrefs.SetInt("Stat_Defance0", 10);
        Join();
        GameObject map = Inactive("Map", typeof(PhotonView), typeof(SpecialMapManager));
        var smm = map.GetComponent<SpecialMapManager>();
        smm.isNoStat = false;
        smm.scoreLabel_L = Add<UILabel>("L");
        smm.scoreLabel_R = Add<UILabel>("R");
        map.SetActive(true);
        GameObject foe = MapScene.Remote(3, Vector3.zero);
        int foeId = foe.GetPhotonView().viewID;
        var ps = me.GetComponent<PlayerStat>();

        // Just after spawning, a 500 blow leaves all 100 HP; three seconds later the same blow
        // stops at 1 HP, and then even a 0.1 skill hit kills.
        mv.RPC("OnAttackDam", PhotonTargets.All, 500f, foeId);
        Assert.Equal(100f, (float)ps.curHP);
        Host.Run(3f);
        mv.RPC("OnAttackDam", PhotonTargets.All, 500f, foeId);
        Assert.Equal(1f, (float)ps.curHP);
        mv.RPC("OnSkillDam", PhotonTargets.All, 0.1f, foeId);
        Host.Frame();

        // The dead player's object is destroyed and a ragdoll takes its place; DieCount0 rises
        // from 4 to 5 and Honor0 falls from 10 to 9.
        Assert.False(me);
        Assert.NotNull(Object.FindObjectOfType<Ragdoll_Network>());
        Assert.Equal(5, Pref("DieCount0"));
        Assert.Equal(9, Pref("Honor0"));
        PhotonRpc exp = Rpcs("OnExpUp").Single();
        Assert.Same(foe.GetPhotonView(), exp.view);
        Assert.Same(foe.GetPhotonView().owner, exp.target);
        // The kill is reported to the foe's owner on the foe's view; the third argument, 7, is the
        // deer's code, the same slot the kill test fills with the kill codes 110 and 120.
        Assert.Equal(new object[] { 15, true, 7, false }, exp.args);
        // No PvPWin is sent, and the other side's score on the right label reaches 1 while the die
        // panel shows.
        Assert.Empty(Rpcs("PvPWin"));
        Assert.Equal("1", smm.scoreLabel_R.text);
        Assert.True(DiePanel.instance.obj.activeSelf);

        // Five seconds later the die panel is gone and a new player has spawned; ps is re-read
        // because the old one was destroyed.
        Host.Run(5f);
        Assert.False(DiePanel.instance.obj.activeSelf);
        ps = s.player.GetComponent<PlayerStat>();
        s.player.GetPhotonView().RPC("OnAttackDam", PhotonTargets.All, 500f, foeId);
        Host.Run(3f);
        // The new player is spared at first as well; three seconds later a 20.3 blow leaves 80 HP,
        // not 79.7, so 0.3 of it is not applied.
        s.player.GetPhotonView().RPC("OnAttackDam", PhotonTargets.All, 20.3f, foeId);
        Assert.Equal(80f, (float)ps.curHP, 3);
    }

    [Fact]
    public void AKillPaysTheKillerAndNearTeamMatesCountsBossesAndTheFifteenthNamesTheHunter()
    {
        Join();
        GameObject near = MapScene.Remote(7, new Vector3(0, 0, 10), "near"), far = MapScene.Remote(7, new Vector3(0, 0, 20), "far");
        // The local player reports a kill of code 110 worth 30.
        mv.RPC("OnExpUp", PhotonTargets.All, 30, true, 110, false);

        // The mate at distance 10 is sent a share of 10 with the second flag false, while the one
        // at 20 gets nothing, so exactly two OnExpUp are recorded.
        PhotonRpc share = Rpcs("OnExpUp").Last();
        Assert.Same(near.GetPhotonView(), share.view);
        Assert.Equal(new object[] { 10, false, 110, false }, share.args);
        Assert.Equal(2, Rpcs("OnExpUp").Length);
        Assert.Equal("+30 Exp", s.expLabel.text);
        Assert.Equal(1, Pref("KillCode110/0"));
        Assert.Equal(1, Pref("KillCount0"));
        Assert.Equal(1, Pref("Honor0"));
        // A code 110 kill must count as a dragon kill, along with the kill count, honour and its
        // per-code counter.
        Assert.Equal(1, Pref("DragonKill0"));

        // Thirteen more kills make fourteen with no hunter line in the chat; the fifteenth, of
        // code 120, puts the warning first in the chat list and counts a big monster.
        for (int i = 0; i < 13; i++) mv.RPC("OnExpUp", PhotonTargets.All, 30, true, 3, false);
        Assert.DoesNotContain(s.chat.chatList, l => l != null && l.Contains("hunter"));
        mv.RPC("OnExpUp", PhotonTargets.All, 30, true, 120, false);
        Assert.Equal("[FF0000]Attention! [Bambi] became a cruel hunter", s.chat.chatList[0]);
        Assert.Equal(1, Pref("BigMonster0"));
        Assert.Equal(15, Pref("KillCount0"));
    }

    [Fact]
    public void ABiteFromBehindHoldsAndHurtsUntilLetGoAndHeavyOrFullTargetsRefuse()
    {
        Join();
        GameObject foe = MapScene.Remote(3, new Vector3(0, 0, 1));
        PhotonView fv = foe.GetPhotonView();
        var ppc = me.GetComponent<PlayerPhotonControl>();
        Host.Run(1.5f);
        Trigger("AttackCollider", "OnTriggerEnter", Body(foe));

        // Neither 25,0,0,0 nor 0,1,2,3 as bite info lets a press make a jaw; the all-zero info
        // further down does.
        fv.RPC("SetBiteInfo", PhotonTargets.All, 25, 0, 0, 0);
        Press();
        me.SendMessage("OnAttackFinish");
        Host.Run(1.4f);
        fv.RPC("SetBiteInfo", PhotonTargets.All, 0, 1, 2, 3);
        Press();
        me.SendMessage("OnAttackFinish");
        Assert.Null(tpc.jawObj);

        Host.Run(1.4f);
        fv.RPC("SetBiteInfo", PhotonTargets.All, 0, 0, 0, 0);
        Press();
        // The jaw hangs from the foe's JawPoint1, the foe records weight 10 and the jaw's view in
        // the first bite slot, and the biter's skinned mesh is hidden.
        GameObject jaw = tpc.jawObj;
        var bc = foe.GetComponent<BiteCheck>();
        Assert.Same(bc.JawPoint1.transform, jaw.GetComponent<JawSet>().point.transform.parent);
        Assert.Equal((10, jaw.GetPhotonView().viewID, 0), (bc.weight, bc.bitePlayer1, bc.bitePlayer2));
        Assert.False(ppc.smr.enabled);
        // Releasing the press destroys the jaw within a frame and shows the mesh again.
        Press(false);
        Host.Frame();
        Assert.False(jaw);
        Assert.True(ppc.smr.enabled);
        // The foe's owner takes the jaw off and sends its count to all.
        PhotonRpc off = Rpcs("UnBite").Single();
        Assert.Same(fv.owner, off.target);
        // Replaying the recorded UnBite on the foe's view clears its weight and first slot.
        fv.RPC("UnBite", PhotonNetwork.player, off.args);
        Assert.Equal((0, 0), (bc.weight, bc.bitePlayer1));

        me.SendMessage("OnAttackFinish");
        // After 5.1 s a fresh bite holds: within 1.1 s the jaw sits at the player, who has been
        // drawn toward the foe past z = -1.9, and 15 s later the jaw is gone on its own.
        Host.Run(5.1f);
        fv.RPC("SetBiteInfo", PhotonTargets.All, 0, 0, 0, 0);
        Press();
        Host.Run(1.1f);
        Assert.Equal(tpc.jawObj.transform.position, me.transform.position);
        Assert.True(me.transform.position.z > -1.9f);
        Host.Run(15f);
        Assert.False(tpc.jawObj);
        // Only two OnAttackDam go out in the whole test, 10 then 40, in that order.
        Assert.Equal(new[] { 10f, 40f }, Rpcs("OnAttackDam").Select(r => (float)r.args[0]));
    }

    [Fact]
    public void EatingANetworkedBodyTakesBitesThroughItsOwnerAndAMonsterTakesAnEatenPlayer()
    {
        Join();
        GameObject body = NewBody(new Vector3(0, 0, -1), null);
        // A body no player owns, once in the attack collider, is eaten in two bites of 10 points
        // about two seconds apart and is removed after the second.
        Trigger("AttackCollider", "OnTriggerEnter", body.GetComponent<Collider>());
        Host.Run(2.1f);
        Assert.Equal(10L, ObscuredPrefs.GetLong("Point0"));
        Assert.True(body);
        Host.Run(2f);
        Assert.False(body);
        Assert.Equal(20L, ObscuredPrefs.GetLong("Point0"));
        Assert.Equal(2, Pref("EatCount0"));

        PhotonPlayer owner = PhotonServer.AddRemotePlayer("dead");
        // For a body owned by a remote player each bite's NGetPoint goes to that owner and the
        // body is left in place; the two earlier bites had no target.
        body = NewBody(new Vector3(0, 0, -1), owner);
        Trigger("AttackCollider", "OnTriggerEnter", body.GetComponent<Collider>());
        Host.Run(4.1f);
        Assert.True(body);
        Assert.Equal(40L, ObscuredPrefs.GetLong("Point0"));
        Assert.Equal(new object[] { null, null, owner, owner }, Rpcs("NGetPoint").Select(r => r.target));

        GameObject monster = Obj("Dragon");
        monster.AddComponent<PhotonView>();
        HingeJoint mouth = Obj("Mouth", monster.transform).AddComponent<HingeJoint>();
        // EatDie from a monster's view destroys the player and hangs a new deer ragdoll, not the
        // eaten body, from the monster's Mouth hinge.
        mv.RPC("EatDie", mv.owner, monster.GetPhotonView().viewID);
        Host.Frame();
        Assert.False(me);
        Assert.Equal("Player Ragdoll_Deer(Clone)", mouth.connectedBody.name);
        Assert.NotSame(body, mouth.connectedBody.gameObject);
    }

    [Fact]
    public void ASummonAsksEachTeamMateAndAMateWhoPressesWithin4sIsBrought()
    {
        Join();
        GameObject m1 = MapScene.Remote(7, new Vector3(8, 0, 8), "m1"), m2 = MapScene.Remote(7, new Vector3(-8, 0, 8), "m2");
        // Only the two deer mates are asked; the code 3 foe is not.
        MapScene.Remote(3, new Vector3(0, 0, 8));
        Host.Run(5f);
        // The second click adds no second round of asks, and SummonCount0 stays at 1.
        Click("SummonButton");
        Click("SummonButton");
        PhotonRpc[] asks = Rpcs("SetSummonTarget");
        Assert.Equal(new[] { m1.GetPhotonView().owner, m2.GetPhotonView().owner }, asks.Select(r => r.target));
        Assert.All(asks, r => Assert.Equal(mv.viewID, r.args[0]));
        Assert.Equal(1, Pref("SummonCount0"));

        // m1's answer, with the click 3.9 s later, moves the player onto m1; m2's answer, with the
        // click 4.1 s later, moves nothing, and SummonCount0 ends at 2.
        mv.RPC("SetSummonTarget", PhotonNetwork.player, m1.GetPhotonView().viewID);
        Host.Run(3.9f);
        Click("SummonButton");
        Assert.Equal(m1.transform.position, me.transform.position);
        mv.RPC("SetSummonTarget", PhotonNetwork.player, m2.GetPhotonView().viewID);
        Host.Run(4.1f);
        Click("SummonButton");
        Assert.NotEqual(m2.transform.position, me.transform.position);
        Assert.Equal(2, Pref("SummonCount0"));
    }

    [Fact]
    public void DeadlyZonesKillTheJumpZoneLaunchesAndTheHopeTreeIsRememberedForTheChat()
    {
        Join();
        tpc.canJump = true;
        // The jump zone takes the player's CharacterController and lifts it above y = 1 within 0.1
        // s.
        Add<JumpZone>("Jump").SendMessage("OnTriggerEnter", me.GetComponent<CharacterController>());
        Host.Run(0.1f);
        Assert.True(me.transform.position.y > 1);
        var tree = Add<HopeTree>("Tree");
        // Chatting Apple inside the hope tree logs its easter egg once; the same chat after
        // leaving logs nothing more.
        tree.SendMessage("OnTriggerEnter", Body(me));
        me.SendMessage("OnChat", "Apple");
        tree.SendMessage("OnTriggerExit", Body(me));
        me.SendMessage("OnChat", "Apple");
        Assert.Single(Debug.log, "isEasterEgg_HopeTree");

        foreach (Component z in new Component[] { Add<DieZone>("Die"), Add<SkyDieZone>("Sky"), Add<Tornado>("Wind") })
        {
            // The current player is read each round, since each zone destroys the previous one and
            // a new one spawns during the 5 s wait; DieZone is given the CharacterController and
            // the others the body capsule.
            GameObject p = s.player;
            z.SendMessage("OnTriggerEnter", z is DieZone ? p.GetComponent<CharacterController>() : Body(p));
            Host.Frame();
            Assert.False(p);
            Host.Run(5f);
        }
        // Each zone counts one death, three in all.
        Assert.Equal(3, Pref("DieCount0"));
    }

    /// <summary>
    /// Bodies are made as scene objects from the ragdoll prefab Join tuned; the eating test passes
    /// null for the unowned body, whose NGetPoint calls then carry no target.
    /// </summary>
    static GameObject NewBody(Vector3 pos, PhotonPlayer owner)
    {
        GameObject b = PhotonNetwork.InstantiateSceneObject("Ragdolls/Player Ragdoll_Deer", pos, Quaternion.identity, 0, null);
        b.GetPhotonView().TransferOwnership(owner);
        return b;
    }

    /// <summary>
    /// The Body child's capsule is the collider that triggers and zones receive.
    /// </summary>
    static Collider Body(GameObject p) { return p.transform.Find("Body").GetComponent<CapsuleCollider>(); }
    /// <summary>
    /// Sends the collider message to a named child of the local player, as a physics callback
    /// would.
    /// </summary>
    void Trigger(string child, string msg, Component c) { me.transform.Find(child).SendMessage(msg, c); }
    /// <summary>
    /// OnPress true is a press down and false a release, which the bite test uses to let go.
    /// </summary>
    static void Press(bool down = true) { GameObject.Find("AttackButton").SendMessage("OnPress", down); }
    static void Click(string button) { GameObject.Find(button).SendMessage("OnClick"); }
    /// <summary>
    /// Filters the recorded RPCs by method name, keeping their order.
    /// </summary>
    static PhotonRpc[] Rpcs(string method) { return PhotonServer.rpcs.Where(r => r.method == method).ToArray(); }
    static int Pref(string key) { return ObscuredPrefs.GetInt(key); }
}
