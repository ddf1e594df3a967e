/*
 * Tests monster behaviour on a joined map. Each test builds a monster prefab with Monster and
 * spawns it as a scene object through Spawn. It then drives the monster with SendMessage calls,
 * RPCs and simulated time, and checks state, HP, effects and saved counters. Monster and Join must
 * run before Spawn: Spawn instantiates by the prefab's registered path, and the assertions rely on
 * the joined player and its 100 HP. The last test skips the player and sets up GameManager and
 * RoomVisibleManager directly, to check the master's timed spawning and the room timer's network
 * stream.
 */
using System;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class MonsterTests : GameTest
{
	/// <summary>
	/// Creates a named child under parent and attaches each listed component, returning the child
	/// so callers can fetch one of those components.
	/// </summary>
	static GameObject Child(GameObject parent, string name, params Type[] types)
	{
		GameObject go = Obj(name, parent.transform);
		foreach (Type t in types) go.AddComponent(t);
		return go;
	}

	// A monster prefab: the root gets the animation events, its body (tag MO) the hits; and the HP bar it makes.
	static GameObject Monster(string name, int code, params Type[] skill)
	{
		// Registers the prefab under Monsters/name so Spawn can instantiate it by that path; the
		// skill components are added to the same root.
		GameObject m = Resources.Prefab("Monsters/" + name, typeof(PhotonView), typeof(Animator), typeof(AudioSource), typeof(PlayerSound),
			typeof(UnityEngine.AI.NavMeshAgent), typeof(UiTargetFollow), typeof(MonsterControl), typeof(MonsterPhotonControl));
		foreach (Type t in skill) m.AddComponent(t);
		// Four clip slots are set on the prefab before spawning; the normal boss test counts
		// exactly one played sound.
		m.GetComponent<PlayerSound>().listClips = new AudioClip[4];
		// The Body child carries the MO tag and the monster code; the code is what the kill record
		// uses, e.g. KillCode110/0 for the Dragon.
		var tc = Child(m, "Body", typeof(TagChange), typeof(CapsuleCollider)).GetComponent<TagChange>();
		tc.tag = "MO";
		tc.isMonster = true;
		tc.AnimalCode = code;
		Child(m, "AttackCollider", typeof(MonAttackCollider));
		Child(m, "SkillCollider", typeof(MonsterSkillCollider));
		// The HP bar prefab is registered with its Hp sprite; tests reach the bar through
		// MonsterControl.NameUiObj and read its colour and fill.
		var bar = Resources.Prefab("MonsterHpUi", typeof(MonsterHpBar)).GetComponent<MonsterHpBar>();
		bar.hpSprite = Child(bar.gameObject, "Hp", typeof(UISprite)).GetComponent<UISprite>();
		return m;
	}

	static GameObject Spawn(GameObject prefab, float x)
	{
		// Instantiates by the registered path at (x, 0, 0) and runs one frame, so the copy has
		// updated once before the caller inspects it.
		GameObject m = PhotonNetwork.InstantiateSceneObject("Monsters/" + prefab.name, new Vector3(x, 0, 0), Quaternion.identity, 0, null);
		Host.Frame();
		return m;
	}

	// The map joined with a spawned player of that animal, 100 HP.
	static MapScene Join(int animalCode)
	{
		MapScene scene = MapScene.Build(animalCode);
		// maxHP is set on the registered player prefab before JoinRoom so the spawned player
		// starts at 100 HP; the bite to 80 and the Fishman damage depend on it.
		Resources.Load<GameObject>("Players/" + animalCode).GetComponent<PlayerStat>().maxHP = 100;
		scene.JoinRoom();
		return scene;
	}

	/// <summary>
	/// Delivers the player's Body collider to OnTriggerEnter, either on the named child of mon or
	/// on mon itself when collider is null (used for the stomp effect).
	/// </summary>
	static void Enter(GameObject mon, string collider, GameObject player)
	{
		(collider == null ? mon : mon.transform.Find(collider).gameObject).SendMessage("OnTriggerEnter", player.transform.Find("Body").GetComponent<Collider>());
	}

	[Fact]
	public void NormalBossHuntsAZombiePlayerStopsFacingItAndBitesOnceItsTimerHasRun()
	{
		// Animal 99 is the zombie player here; the boss starts 30 units away on x, so it first
		// targets and walks to the player.
		MapScene scene = Join(99);
		GameObject mon = Monster("Ogre", 130);
		mon.GetComponent<MonsterControl>().isNomalBoss = true;
		mon = Spawn(mon, 30);
		var mc = mon.GetComponent<MonsterControl>();
		Vector3 at = scene.player.transform.position;
		Assert.Same(scene.player, mc.moveTargetObj);
		Assert.Equal(ZombieMonsterState.Move, mc.monsterState);
		Assert.Equal(at, mc.nv.destination);

		// Four units to the player's +x is in stop range: the boss goes Idle, disables its
		// NavMeshAgent and turns so its forward x is -1, toward the player.
		mon.transform.position = at + new Vector3(4, 0, 0);
		Host.Frame();
		Assert.Equal(ZombieMonsterState.Idle, mc.monsterState);
		Assert.False(mc.nv.enabled);
		Assert.Equal(-1f, mon.transform.forward.x, 3);

		UISprite bar = mc.NameUiObj.GetComponent<MonsterHpBar>().hpSprite;
		Assert.NotEqual(Color.red, bar.color);
		// Entering the attack trigger starts the timer: at 2.5 s the bar is red but no animation
		// trigger has fired; by 3.5 s the boss is in Attack with AnimT_2 and one sound.
		Enter(mon, "AttackCollider", scene.player);
		Host.Run(2.5f);
		Assert.Equal(Color.red, bar.color);
		Assert.Empty(mc.animt.triggers);
		Host.Run(1f);
		Assert.Equal(ZombieMonsterState.Attack, mc.monsterState);
		Assert.Equal(new[] { "AnimT_2" }, mc.animt.triggers);
		Assert.Single(mon.GetComponent<AudioSource>().played);
		// The animation event applies the bite, taking the 100 HP player to 80.
		mon.SendMessage("OnAttack");
		Assert.Equal(80f, (float)scene.player.GetComponent<PlayerStat>().curHP);
	}

	[Fact]
	public void BossDamageIsClampedAndIgnoredWhileUnbeatableAndItsDeathPaysTheKiller()
	{
		// Boss at 200 HP, spawned 60 units away; its death needs the Corpse ragdoll prefab and a
		// VictoryPopup whose win sprite starts hidden.
		MapScene scene = Join(7);
		GameObject prefab = Monster("Dragon", 110);
		var stats = prefab.GetComponent<MonsterControl>();
		stats.maxHp = stats.currHp = 200;
		var mpc = prefab.GetComponent<MonsterPhotonControl>();
		mpc.isBoss = true;
		mpc.ragdollName = "Corpse";
		Resources.Prefab("Ragdolls/Corpse", typeof(PhotonView));
		GameObject win = Add<VictoryPopup>("VictoryPopup").winSprite = Obj("Win");
		win.SetActive(false);
		GameObject mon = Spawn(prefab, 60);
		var mc = mon.GetComponent<MonsterControl>();
		mpc = mon.GetComponent<MonsterPhotonControl>();
		UISprite bar = mc.NameUiObj.GetComponent<MonsterHpBar>().hpSprite;

		// Sends a damage RPC to all, naming the local player as the attacker by its view id.
		Action<string, float> hit = (rpc, dam) => mon.GetPhotonView().RPC(rpc, PhotonTargets.All, dam, scene.player.GetPhotonView().viewID);
		// From 200 HP, the 500 attack and the 0.5 skill hit together remove 101, leaving 99; the
		// 50 sent while unbeatable removes nothing, and the bar fill follows as 99/200.
		hit("OnAttackDam", 500);
		hit("OnSkillDam", 0.5f);
		mpc.isUnbeatable = true;
		hit("OnSkillDam", 50);
		Host.Frame();
		Assert.Equal(99f, (float)mc.currHp);
		Assert.Equal(99 / 200f, bar.fillAmount, 4);

		mpc.isUnbeatable = false;
		// The 99 left is exactly the killing blow. Two frames let the monster and its bar be
		// destroyed, the corpse appear, the win popup show, the killer gain 1500 exp and the kill
		// under code 110 be saved.
		hit("OnAttackDam", 99);
		Host.Frame();
		Host.Frame();
		Assert.False(mon);
		Assert.False(bar);
		Assert.NotNull(GameObject.Find("Corpse(Clone)"));
		Assert.True(win.activeSelf);
		Assert.Equal("+1500 Exp", scene.expLabel.text);
		Assert.Equal(1, ObscuredPrefs.GetInt("KillCode110/0"));
	}

	[Fact]
	public void DragonPicksAttacksByTheirOddsAndMakesBreathAndThunder()
	{
		MapScene scene = Join(7);
		GameObject prefab = Monster("Dragon", 110, typeof(MonsterSkill_Dragon));
		var d = prefab.GetComponent<MonsterSkill_Dragon>();
		d.breathEffect = Child(prefab, "Breath");
		d.meshObj = Child(prefab, "Mesh", typeof(DragonCallBack));
		d.meshObj.GetComponent<DragonCallBack>().effect = Child(d.meshObj, "Wings");
		GameObject mon = Spawn(prefab, 30);
		d = mon.GetComponent<MonsterSkill_Dragon>();
		var mpc = mon.GetComponent<MonsterPhotonControl>();
		var anim = mon.GetComponent<Animator>();

		// The odds are checked by replaying the seeded sequence: 40 draws from Range(0, 15) are
		// recorded, the seed is reset, and each OnAttackCheck is expected to consume the same
		// draw.
		Random.InitState(3);
		int[] draws = Enumerable.Range(0, 40).Select(i => Random.Range(0, 15)).ToArray();
		Random.InitState(3);
		foreach (int r in draws)
		{
			mon.SendMessage("OnAttackCheck");
			// Maps a draw 0..14 to attacks weighted 4, 3, 2, 3, 3 out of 15; e.g. r = 8 gives pick
			// 2 and trigger AnimT_4. Only pick 4 (r 12..14) makes the dragon unbeatable, and
			// OnSkillEnd clears that before the next draw.
			int pick = r < 4 ? 0 : r < 7 ? 1 : r < 9 ? 2 : r < 12 ? 3 : 4;
			Assert.Equal("AnimT_" + (pick + 2), anim.triggers.Last());
			Assert.Equal(pick == 4, mpc.isUnbeatable);
			mon.SendMessage("OnSkillEnd");
		}

		Assert.False(d.breathEffect.activeSelf);
		// Skill 3 turns on the breath and spawns the fire effect, skill 2 turns the breath off,
		// and the mesh's OnEffect event shows the wings.
		mon.SendMessage("OnSkillAttack", 3);
		Assert.True(d.breathEffect.activeSelf);
		Assert.NotNull(GameObject.Find("Dragon_SKill_Fire(Clone)"));
		mon.SendMessage("OnSkillAttack", 2);
		Assert.False(d.breathEffect.activeSelf);
		d.meshObj.SendMessage("OnEffect");
		Assert.True(d.meshObj.transform.Find("Wings").gameObject.activeSelf);

		// The thunder strike stands 3.1 s later half a unit above the player's position.
		mon.SendMessage("OnCallThunder");
		Host.Run(3.1f);
		Assert.Equal(scene.player.transform.position + Vector3.up * 0.5f, GameObject.Find("Lighting_ThunderStrike_Dragon(Clone)").transform.position);
	}

	[Fact]
	public void FishmanStrikesAndStompsHydraBreathesAndEatsThePlayerInReach()
	{
		MapScene scene = Join(7);
		// The stomp effect prefab carries its own trigger collider; entering it is what deals the
		// stomp damage.
		Resources.Prefab("Effect/Fishman_StompEffect", typeof(SphereCollider), typeof(FishmanStompEffect));
		GameObject fishman = Spawn(Monster("Fishman", 120, typeof(MonsterSkill_Fishman)), 4);
		Host.Run(3f);
		var ps = scene.player.GetComponent<PlayerStat>();
		// With the player inside the skill collider, skill 1 takes 10 HP (100 to 90) and the stomp
		// from skill 2 takes 40 more (to 50).
		Enter(fishman, "SkillCollider", scene.player);
		fishman.SendMessage("OnSkillAttack", 1);
		Assert.Equal(90f, (float)ps.curHP);
		fishman.SendMessage("OnSkillAttack", 2);
		GameObject stomp = GameObject.Find("Fishman_StompEffect(Clone)");
		Enter(stomp, null, scene.player);
		Assert.Equal(50f, (float)ps.curHP);

		GameObject prefab = Monster("Hydra", 125, typeof(MonsterSkill_Hydra));
		// Three breath children, all enabled by skill 2 and all disabled by OnSkillEnd.
		prefab.GetComponent<MonsterSkill_Hydra>().breathEffects = new[] { 0, 1, 2 }.Select(i => Child(prefab, "Breath" + i)).ToArray();
		GameObject hydra = Spawn(prefab, -4);
		var breaths = hydra.GetComponent<MonsterSkill_Hydra>().breathEffects;
		hydra.SendMessage("OnSkillAttack", 2);
		Assert.All(breaths, b => Assert.True(b.activeSelf));
		hydra.SendMessage("OnSkillEnd");
		Assert.All(breaths, b => Assert.False(b.activeSelf));

		// A remote player eaten dies on its own client.
		GameObject other = MapScene.Remote(7, new Vector3(-2, 0, 0));
		// SetSkill(3) selects the eat. For the remote player only an EatDie RPC goes to its owner,
		// so the local player stays alive and DieCount0 stays 0.
		Enter(hydra, "SkillCollider", other);
		hydra.GetComponent<MonsterControl>().SetSkill(3);
		hydra.SendMessage("OnEatAttack");
		Host.Frame();
		Assert.Same(other.GetPhotonView().owner, PhotonServer.rpcs.Single(r => r.method == "EatDie").target);
		Assert.True(scene.player && !DiePanel.instance.obj.activeSelf);
		Assert.Equal(0, ObscuredPrefs.GetInt("DieCount0"));

		// The remote player leaves the trigger first so the next eat takes the local player, which
		// is destroyed and leaves a deer ragdoll; OnSkillEatFinish removes that ragdoll.
		hydra.transform.Find("SkillCollider").SendMessage("OnTriggerExit", other.transform.Find("Body").GetComponent<Collider>());
		Enter(hydra, "SkillCollider", scene.player);
		hydra.SendMessage("OnEatAttack");
		Host.Frame();
		Assert.False(scene.player);
		GameObject body = GameObject.Find("Player Ragdoll_Deer(Clone)");
		Assert.NotNull(body);
		hydra.SendMessage("OnSkillEatFinish");
		Host.Frame();
		Assert.False(body);
	}

	[Fact]
	public void EntThrowsItsSkillsAheadAndEatsThePlayerInReach()
	{
		MapScene scene = Join(7);
		GameObject ent = Spawn(Monster("Ent", 121, typeof(MonsterSkill_Ent)), 4);
		// Skill 1 places Ent_Skill_1 eight units along the ent's forward from its position.
		ent.SendMessage("OnSkillAttack", 1);
		Assert.Equal(ent.transform.position + ent.transform.forward * 8, GameObject.Find("Ent_Skill_1(Clone)").transform.position);

		// Eating the player in reach destroys it and sets IsEat; OnSkillEatFinish later removes
		// the deer ragdoll.
		Enter(ent, "SkillCollider", scene.player);
		ent.SendMessage("OnEatAttack");
		Host.Frame();
		Assert.False(scene.player);
		Assert.True(ent.GetComponent<Animator>().GetBool("IsEat"));
		GameObject body = GameObject.Find("Player Ragdoll_Deer(Clone)");
		ent.SendMessage("OnSkillEatFinish");
		Host.Frame();
		Assert.False(body);
	}

	[Fact]
	public void MasterBringsAMonsterEachHourWhileNoneLivesAndTheBossOnceTheZoneIsEmpty()
	{
		// The room is entered with no player. GameManager spawns from the registered prefabs, and
		// the Monster tag is how the test counts what is alive.
		PhotonServer.EnterRoom();
		Resources.Prefab("Zombie", typeof(PhotonView)).tag = "Monster";
		Resources.Prefab("Boss", typeof(PhotonView)).tag = "Monster";
		var game = Add<GameManager>("Managers");
		game.isMonsterZone = true;
		game.monsterName = "Zombie";
		game.monsterPos = Obj("MonsterPoint").transform;
		game.bossName = "Boss";
		game.bossPos = Obj("BossPoint").transform;
		var rvm = Add<RoomVisibleManager>("RoomVisible");
		PhotonView view = rvm.gameObject.AddComponent<PhotonView>();
		rvm.isBossZone = true;
		Func<GameObject[]> monsters = () => GameObject.FindGameObjectsWithTag("Monster");

		// The first frame brings a zombie; setting the timer to 3600 while it lives brings no
		// second one.
		Host.Frame();
		Assert.Equal("Zombie(Clone)", Assert.Single(monsters()).name);
		rvm.timer = 3600;
		Host.Frame();
		Assert.Single(monsters());

		// After the zombie is destroyed at 6 s, 180 s pass with nothing alive and the boss appears
		// within 2 more. Destroying the boss and reaching 7200 brings a zombie again.
		Host.Run(6, 1f);
		Object.Destroy(monsters()[0]);
		Host.Run(180, 1f);
		Assert.Empty(monsters());
		Host.Run(2, 1f);
		Assert.Equal("Boss(Clone)", Assert.Single(monsters()).name);
		Object.Destroy(monsters()[0]);
		Host.Frame();
		rvm.timer = 7200;
		Host.Frame();
		Assert.Equal("Zombie(Clone)", Assert.Single(monsters()).name);

		// Writing the view's stream sends the timer first (7200 plus one 0.02 s frame), then
		// monIndex 3.
		var sent = new PhotonStream(true);
		PhotonServer.Serialize(view, sent);
		Assert.Equal(new object[] { 7200.02f, 3 }, sent.ToArray().Take(2));
		// At 24 hours the room is hidden.
		rvm.timer = 3600 * 24;
		Host.Frame();
		Assert.False(PhotonNetwork.room.visible);
		// Reading a stream of (10, 1, 60) sets the timer to 10 and monIndex to 1.
		PhotonServer.Serialize(view, new PhotonStream(false, 10f, 1, 60f));
		Assert.Equal((10f, 1), ((float)rvm.timer, (int)rvm.monIndex));
	}
}
