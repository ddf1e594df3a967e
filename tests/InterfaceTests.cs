/*
 * Exercises many small UI and effect components: the player info, trophy and master panels, the
 * minimap and map-change buttons, generic show and hide panels, language switching, effect
 * messages and the network-time check. Make builds a component the way a scene would. Set and P
 * write and read slot-1 int prefs, Scene saves slot 1 and adds a GameManager and TagManager that
 * outlive scene loads, and Panel makes an inactive panel whose grid holds the items. Each test
 * wires its fields first, then activates the objects and steps frames with Host, so their start-up
 * code sees the setup.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Reflection;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class InterfaceTests : GameTest
{
	/// <summary>
	/// Counts OnDie messages; it serves as the pet, so the test can check that deleting the baby
	/// kills the pet once.
	/// </summary>
	public class Heard : MonoBehaviour { public int died; void OnDie() { died++; } }

	// Adds T on a new object, fills its empty inspector fields as a scene would (an inactive object, a new object with
	// the component; five for an array), then activates it unless told not to.
	static T Make<T>(Transform parent = null, bool on = true) where T : Component
	{
		GameObject go = Inactive(typeof(T).Name);
		go.transform.parent = parent;
		T c = go.AddComponent<T>();
		foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			Type t = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
			// A field already set, for example by a field initializer, is kept; this is a plain C#
			// null check.
			if (f.GetValue(c) != null || !typeof(Object).IsAssignableFrom(t)) continue;
			Array a = Array.CreateInstance(t, f.FieldType.IsArray ? 5 : 1);
			for (int i = 0; i < a.Length; i++) a.SetValue(New(f.Name + i, t), i);
			f.SetValue(c, f.FieldType.IsArray ? a : a.GetValue(0));
		}
		go.SetActive(on);
		return c;
	}

	static object New(string name, Type t)
	{
		var go = new GameObject(name);
		// New GameObjects start inactive, so the tests can see when code turns them on.
		if (t == typeof(GameObject)) go.SetActive(false);
		return t == typeof(GameObject) ? go : t == typeof(Transform) ? go.transform : (object)go.AddComponent(t);
	}

	static void Set(params object[] keysAndValues)
	{
		// Arguments alternate key and value, and each value must be a boxed int; every key is
		// stored with the slot suffix "1".
		for (int i = 0; i < keysAndValues.Length; i += 2) ObscuredPrefs.SetInt(keysAndValues[i] + "1", (int)keysAndValues[i + 1]);
	}
	static int P(string key) { return ObscuredPrefs.GetInt(key + 1); }

	static void Scene(int animalCode)
	{
		// Slot 1 holds Bambi at level 37, the values MyInfo later shows.
		SaveSlot(1, "Bambi", animalCode, 37, 1);
		Object.DontDestroyOnLoad(Add<GameManager>("GameManager"));
		GameObject tags = Inactive("TagManager", typeof(TagManager));
		// isTest is set to false before the TagManager is activated.
		tags.GetComponent<TagManager>().isTest = false;
		tags.SetActive(true);
		Object.DontDestroyOnLoad(tags);
	}

	static bool[] On(params GameObject[] objects) { return Array.ConvertAll(objects, o => o.activeSelf); }

	static string Totals(UILabel[] l) { return l[0].text + l[1].text + l[2].text; }

	static T Panel<T>(out Transform grid) where T : Component
	{
		T panel = Make<T>(null, false);
		// The panel object also carries a UIPlaySound.
		panel.gameObject.AddComponent<UIPlaySound>();
		grid = new GameObject("Grid", typeof(UIGrid), typeof(UIScrollView)).transform;
		grid.parent = panel.transform;
		return panel;
	}

	[Fact]
	public void MyInfoShowsTheSlotAndSpendsPointsAndHonour()
	{
		Scene(7);
		Set("Honor", 60, "KillCount", 5, "DieCount", 3, "MapIndex", 3, "Stat_Defance", 4, "Baby", 100, "BabyRank", 2);
		ObscuredPrefs.SetLong("Point1", 2000);
		// The baby was last fed 6 hours ago, and the gauge is expected at about 0.75.
		ObscuredPrefs.SetString("babyEatTime1", DateTime.Now.AddHours(-6).ToString());
		Heard pet = Add<Heard>("Pet");
		Add<DemoRPGMovement>("Player").petObj = pet.gameObject;
		MyInfo info = Make<MyInfo>(null, false);
		info.gameObject.AddComponent<StatFormula>();
		GameObject[] effects = Make<StatLevelUp>(info.transform).levelUpObjs;
		info.gameObject.SetActive(true);
		Host.Frame();

		Assert.Equal(new[] { "Bambi", "Sex_1", "class_ui_3", "37", "60", "5 / 3", "Sahara", "2000", "Lv. 4", "2900", "1480", "Baby_Buff_2" },
			new[] { info.nameLabel.text, info.sexSprite.spriteName, info.rankSprite.spriteName, info.levelLabel.text, info.honorLabel.text, info.killDeathLabel.text,
				info.habitatLabel.text, info.pointLabel.text, info.statLevelLabels[1].text, info.statPointLabels[1].text, info.statPointLabels[0].text, info.babyRank.spriteName });
		Assert.True(info.babyObj.activeSelf);
		Assert.InRange(info.babyGauge.fillAmount, 0.74f, 0.76f);

		// Defence stays at level 4 because its 2900 cost is more than the 2000 points. Attack
		// costs 1480, leaving 2000 - 1480 = 520.
		info.OnStatUp_Deffence();
		info.OnStatUp_Attack();
		Assert.Equal(new[] { 4, 1 }, new[] { P("Stat_Defance"), P("Stat_Damege") });
		Assert.Equal(520, ObscuredPrefs.GetLong("Point1"));
		Assert.Equal(new[] { "520", "Lv. 1", "1960", "Lv. 4" }, new[] { info.pointLabel.text, info.statLevelLabels[0].text, info.statPointLabels[0].text, info.statLevelLabels[1].text });
		// Only the effect for the stat that actually rose, attack, is shown.
		Assert.Equal(new[] { true, false }, On(effects[0], effects[1]));

		info.OnBabyDelete();
		// The first delete costs 50 honour (60 to 10). The second fails with the honour error
		// because 10 is not enough, so BabyDelete and the pet's death each count once.
		info.OnBabyDelete();
		Assert.Equal(new[] { 10, 0, 1, 1 }, new[] { P("Honor"), P("Baby"), P("BabyDelete"), pet.died });
		Assert.False(info.babyObj.activeSelf);
		Assert.Equal("10", info.honorLabel.text);
		Assert.EndsWith("Error : Honor", info.babyDeleteLabel.text);
	}

	[Fact]
	public void TrophiesClaimRanksUpToThreeAndPayHonour()
	{
		Scene(55);
		Set("Kills", 5, "Logins", 1, "Trophy25/", 3, "Trophy26/", 3);
		MyTrophy trophy = Panel<MyTrophy>(out Transform grid);
		Trophy_Item a = Make<Trophy_Item>(grid), b = Make<Trophy_Item>(grid), z = Make<Trophy_Item>(grid);
		a.saveName = "Kills"; a.maxCount_1 = 5; a.maxCount_2 = 10; a.maxCount_3 = 20;
		// isMinusOne shows one fewer, so 1 login reads "0 / 3".
		b.index = 1; b.saveName = "Logins"; b.isMinusOne = true; b.maxCount_1 = 3;
		// With animal code 55 in this slot, the item flagged isZombieDisabel removes itself.
		z.index = 2; z.isZombieDisabel = true;
		trophy.gameObject.SetActive(true);
		Host.Frame();

		// The three trophy labels are read together. Claiming rank 1 raises the first label (111
		// to 211), and ranks 2 and 3 raise the second and third (to 222).
		Assert.Equal(new[] { "5 / 5", "0 / 3", "111" }, new[] { a.countLabel.text, b.countLabel.text, Totals(trophy.trophyLabels) });
		Assert.Equal(new[] { true, false }, On(a.getButton, b.getButton));
		Assert.False(z);

		a.OnGet();
		// Claiming rank 1 records rank 1 for trophy 0, pays 10 honour and adds a bronze count; the
		// target then moves to 10.
		Assert.Equal(new[] { 1, 10, 1 }, new[] { P("Trophy0/"), P("Honor"), P("Trophy_B") });
		Assert.Equal(new[] { "Trophy_Big2_S", "Trophy_Big2_S", "5 / 10", "211" }, new[] { a.tropiySprite.spriteName, trophy.getEffectSprite.spriteName,
			a.countLabel.text, Totals(trophy.trophyLabels) });
		Assert.Equal(new[] { true, false }, On(trophy.getEffectSprite.gameObject, a.getButton));
		Assert.Equal(1, trophy.ups.timesPlayed);

		Set("Kills", 20);
		trophy.gameObject.SetActive(false);
		// The panel is switched off and on again so that it rereads the kill count of 20.
		trophy.gameObject.SetActive(true);
		Assert.True(a.getButton.activeSelf);
		a.OnGet();
		// After rank 2 the button stays on because 20 kills also reach rank 3. Ranks 2 and 3
		// together pay 150 honour, bringing the total from 10 to 160.
		Assert.True(a.getButton.activeSelf);
		a.OnGet();
		Assert.Equal(new[] { 3, 160, 1, 1 }, new[] { P("Trophy0/"), P("Honor"), P("Trophy_S"), P("Trophy_G") });
		Assert.Equal(new[] { "20 / 20", "222" }, new[] { a.countLabel.text, Totals(trophy.trophyLabels) });
		Assert.False(a.getButton.activeSelf);
	}

	[Fact]
	public void MastersCountCodesUpTo27AndThe100s()
	{
		Scene(7);
		Set("Hunts", 3, "Master27/", 1, "Master28/", 3, "Master110/", 2, "Master120/", 3);
		MyMaster master = Panel<MyMaster>(out Transform grid);
		Master_Item m = Make<Master_Item>(grid);
		// Index 111 saves its rank under the key Master111/.
		m.index = 111; m.saveName = "Hunts"; m.maxCount_1 = 3; m.maxCount_2 = 6;
		master.gameObject.SetActive(true);
		Host.Frame();
		Assert.Equal(new[] { "3 / 3", "321" }, new[] { m.countLabel.text, Totals(master.trophyLabels) });
		Assert.True(m.getButton.activeSelf);

		m.OnGet();
		Assert.Equal(1, P("Master111/"));
		Assert.Equal(new[] { "3 / 6", "Master_Big_S", "Master_Big_S", "421" }, new[] { m.countLabel.text, m.tropiySprite.spriteName, master.getEffectSprite.spriteName,
			Totals(master.trophyLabels) });
		Assert.Equal(1, master.ups.timesPlayed);
		// After the claim, 3 hunts fall short of the next target of 6, so the button turns off.
		Assert.False(m.getButton.activeSelf);
	}

	[Fact]
	public void MinimapOpensTheMapAndChangesMapOrGoesHome()
	{
		Scene(55);
		Set("MapIndex", 3);
		Add<AdManager>("AdManager");
		FriendListPopup friends = Make<FriendListPopup>();
		friends.listObj.SetActive(true);
		MinimapPopup popup = Make<MinimapPopup>();
		popup.panelObj.SetActive(true);
		Add<MinimapButton>("MinimapButton").minimapP = popup.gameObject;
		Host.Frame();

		GameObject.Find("MinimapButton").SendMessage("OnClick");
		// Opening the minimap shows its child, hides its panel, closes the friend list and
		// disables the GUI; SetOff restores the panel and the GUI.
		Assert.Equal(new[] { true, false, false, false }, new[] { popup.childObj.activeSelf, popup.panelObj.activeSelf, friends.listObj.activeSelf, GameManager.instans.isGuiEnable });
		popup.SetOff();
		Assert.Equal(new[] { false, true, true }, new[] { popup.childObj.activeSelf, popup.panelObj.activeSelf, GameManager.instans.isGuiEnable });
		PhotonServer.EnterRoom();
		// Going home leaves Photon and loads the zombie lobby.
		popup.OnGoHome();
		Assert.Equal("LobbyScene_Zombie", Application.loadedLevelName);
		Assert.False(PhotonNetwork.connected);
		Host.Frame();

		var home = Add<MinimapMapChangeButton>("Map3");
		home.index = 3;
		UISprite homeSprite = Add<UISprite>("Sprite", home.transform);
		homeSprite.spriteName = "map";
		Add<MinimapMapChangeButton>("Map11").index = 11;
		PhotonServer.EnterRoom();
		Host.Frame();
		// After a frame, the button for the slot's home map, index 3, has its sprite changed to
		// "map1".
		Assert.Equal("map1", homeSprite.spriteName);
		GameObject.Find("Map11").SendMessage("OnClick");
		// Clicking map 11 counts one map change, saves 112 as MapSelectIndex, disconnects and
		// loads SceneChanger.
		Assert.Equal(new[] { 1, 112 }, new[] { P("MapChangeCount"), P("MapSelectIndex") });
		Assert.Equal("SceneChanger", Application.loadedLevelName);
		Assert.False(PhotonNetwork.connected);

		var next = Add<NextMapButton>("Next");
		next.isReturnHome = true;
		next.mapName = "SceneChanger";
		next.OnClick();
		// isReturnHome sets the selection back to the home map, 3.
		Assert.Equal(3, P("MapSelectIndex"));
	}

	[Fact]
	public void PanelsShowHideSwapAndForward()
	{
		Scene(7);
		Add<AdManager>("AdManager");
		DiePanel die = Make<DiePanel>();
		die.OnPanel();
		die.OnDisconnectPanel();
		PhotonServer.EnterRoom();
		die.OnHeckPopup();
		// OnHeckPopup also ends the Photon connection.
		Assert.Equal(new[] { true, true, true, false }, new[] { die.obj.activeSelf, die.netObj.activeSelf, die.heckObj.activeSelf, PhotonNetwork.connected });
		die.OffPanel();
		Assert.False(die.obj.activeSelf);

		LoadingPanel loading = Make<LoadingPanel>();
		Assert.True(loading.loadingObj.activeSelf);
		loading.OffPanel();
		Assert.False(loading.loadingObj.activeSelf);

		SwapBtn swap = Make<SwapBtn>();
		swap.SetChange();
		Assert.Equal(new[] { true, false }, On(swap.Obj1, swap.Obj2));
		swap.SetChange();
		Assert.Equal(new[] { false, true }, On(swap.Obj1, swap.Obj2));

		CloseAndOpenButton closeOpen = Make<CloseAndOpenButton>();
		closeOpen.closeObjs[4].SetActive(true);
		closeOpen.SendMessage("OnClick");
		Assert.Equal(new[] { false, true }, On(closeOpen.closeObjs[4], closeOpen.openObjs[4]));

		FindCallBackButton find = Add<FindCallBackButton>("Find");
		find.callBackObjectName = "DiePanel";
		find.callBackName = "OnPanel";
		// The button finds the DiePanel object by name and sends it OnPanel.
		find.SendMessage("OnClick");
		Assert.True(die.obj.activeSelf);

		LoadingFakeGauge gauge = Make<LoadingFakeGauge>();
		PlayerLevelUp levelUp = Make<PlayerLevelUp>();
		TestSS screenShot = Make<TestSS>();
		TimeDisable timed = Add<TimeDisable>("Timed");
		timed.coolTime = 1f;
		levelUp.SendMessage("OnLevelUp", 12);
		Input.SetKey(KeyCode.Escape, true);
		// Holding Escape for 0.96 s turns off the screenshot camera and the GUI, and the gauge is
		// then about half full.
		Host.Run(0.96f);
		Assert.InRange(gauge.sprite.fillAmount, 0.47f, 0.49f);
		Assert.Equal(new[] { true, true, false, false }, new[] { timed.gameObject.activeSelf, levelUp.obj.activeSelf, screenShot.cam.enabled, GameManager.instans.isGuiEnable });
		Assert.Equal("12", levelUp.levelLabel.text);

		Input.SetKey(KeyCode.Escape, false);
		Host.Run(1.6f);
		// By 2.56 s the gauge has dropped back to between 0.25 and 0.3, and the 1 s timer and the
		// level-up popup have both turned off.
		Assert.InRange(gauge.sprite.fillAmount, 0.25f, 0.3f);
		Assert.Equal(new[] { false, false }, On(timed.gameObject, levelUp.obj));
		Input.SetKey(KeyCode.Escape, true);
		timed.gameObject.SetActive(true);
		Host.Run(0.96f);
		// Pressing Escape again turns the camera and the GUI back on. The timer restarts when the
		// object is re-enabled, so it is still on at 0.96 s and off by 1.06 s.
		Assert.Equal(new[] { true, true, true }, new[] { timed.gameObject.activeSelf, screenShot.cam.enabled, GameManager.instans.isGuiEnable });
		Host.Run(0.1f);
		Assert.False(timed.gameObject.activeSelf);
	}

	static UILabel Language(bool isAll)
	{
		var changer = new GameObject("Text", typeof(UILabel)).AddComponent<LanguageChanger>();
		// With isAll false, only Korean gets its own text and every other language gets English;
		// with isAll true, Russian gets its own text as well.
		changer.korea = "ko"; changer.english = "en"; changer.russia = "ru"; changer.isAll = isAll;
		return changer.GetComponent<UILabel>();
	}

	[Fact]
	public void LabelsTakeTheSystemLanguageOrEnglish()
	{
		Scene(7);
		// Map selection 13 makes MapInfo show its rule text and turn on its button.
		Set("MapSelectIndex", 13);
		Application.systemLanguage = SystemLanguage.Russian;
		UILabel one = Language(false), all = Language(true);
		MapInfo map = Make<MapInfo>();
		CreateInfoPanel create = Make<CreateInfoPanel>();
		GameObject sku = Obj("Sku");
		sku.AddComponent<UILabel>().text = "Buy?";
		sku.AddComponent<SkuChanger>();
		Host.Frame();
		create.OnFood();
		Assert.Equal(new[] { "en", "ru" }, new[] { one.text, all.text });
		Assert.StartsWith("<Правило>\n1. Отдайте", map.label.text);
		Assert.True(map.buttonObj.activeSelf);
		Assert.StartsWith("Согласно Группе еды", create.label.text);

		Application.systemLanguage = SystemLanguage.Korean;
		UILabel korean = Language(false);
		Host.Frame();
		Application.systemLanguage = SystemLanguage.French;
		UILabel french = Language(true);
		Host.Frame();
		create.OnLife();
		map.OnBabyFiled();
		sku.SendMessage("On_1000");
		// In French the SkuChanger keeps "Buy?"; it is translated only for Korean and Simplified
		// Chinese.
		Assert.Equal(new[] { "ko", "en", "Buy?" }, new[] { korean.text, french.text, sku.GetComponent<UILabel>().text });
		Application.systemLanguage = SystemLanguage.Korean;
		sku.SendMessage("On_1000");
		Assert.Equal("구매 하시겠습니까?", sku.GetComponent<UILabel>().text);
		Application.systemLanguage = SystemLanguage.ChineseSimplified;
		sku.SendMessage("On_1000");
		Assert.Equal("你要购买吗?", sku.GetComponent<UILabel>().text);
		Assert.StartsWith("According toLife Group", create.label.text);
		Assert.StartsWith("<Rule>\n1.Filling the love heart", map.label.text);
	}

	[Fact]
	public void EffectsAnswerTheirMessagesAndFrames()
	{
		var wing = Make<CharacterEffectSetting>();
		var seen = new List<bool>();
		foreach (object message in new object[] { true, "SetOnEffect_Wing", false, true })
		{
			if (message is bool on) wing.SendMessage("OnOffWing", on); else wing.SendMessage((string)message);
			seen.Add(wing.wingEffectObj.activeSelf);
		}
		// OnOffWing(true) leaves the wing hidden until SetOnEffect_Wing has turned it on; after
		// that, OnOffWing switches it off and on.
		Assert.Equal(new[] { false, true, false, true }, seen);

		var dragon = Make<DragonCallBack>();
		dragon.SendMessage("OnEffect");
		Assert.True(dragon.effect.activeSelf);
		dragon.SendMessage("OffEffect");
		Assert.False(dragon.effect.activeSelf);

		var love = Add<LoveEffectMove>("Love");
		love.goalPoint = Obj("Goal").transform;
		GameObject start = Obj("Start");
		start.transform.position = new Vector3(300, 0, 0);
		love.effectTr = Obj("Heart", start.transform).transform;
		var cam = new GameObject("Camera", typeof(Camera)) { tag = "MainCamera" };
		cam.transform.position = new Vector3(0, 0, 10);
		var look = Add<LookAtMainCam>("Look");
		var poison = new GameObject("Poison", typeof(Rigidbody), typeof(PoisonParabola));
		Host.Frame();
		love.effectTr.position = new Vector3(50, 0, 0);
		Host.Frame();
		// A frame after the heart is moved to x = 50, it is expected back near its start at x =
		// 300.
		Assert.InRange(love.effectTr.position.x, 299f, 299.2f);
		Assert.True(look.transform.forward == Vector3.forward);
		// On its first frame, PoisonParabola gives the rigidbody a velocity of (0, 4, 5).
		Assert.Equal(new Vector3(0, 4, 5), poison.GetComponent<Rigidbody>().velocity);

		var pool = Add<PlayerPool>("PlayerPool");
		pool.players = new List<GameObject> { cam };
		pool.SendMessage("AddPlayerList", poison);
		pool.SendMessage("DeletePlayerList", cam);
		// AddPlayerList adds poison and DeletePlayerList removes the camera, leaving only poison
		// in the list.
		Assert.Equal(new[] { poison }, pool.players);

		PhotonServer.EnterRoom();
		Resources.Prefab("Barn");
		var cinema = new GameObject("Cinema", typeof(PhotonView), typeof(CinemaObjInstantiate));
		cinema.GetPhotonView().RPC("Init", PhotonTargets.All, "Barn", new Vector3(1, 2, 3));
		Assert.True(GameObject.Find("Barn(Clone)").transform.position == new Vector3(1, 2, 3));
		Host.Run(15.1f);
		// The Init RPC spawns Barn at the given position, and the cinema object is destroyed
		// within 15.1 s.
		Assert.False(cinema);
	}

	[Fact]
	public void NetworkTimeComesFromTheServerTheInspectorNames()
	{
		var check = Add<SeverTimeCheck>("ServerTime");
		check.ntpServer = "127.0.0.1";
		DateTime before = DateTime.UtcNow, got;
		// NtpServer answers on the local address only inside the using block, so the first call
		// returns a time between "before" (less 1 ms) and now.
		using (new NtpServer()) got = check.GetNetworkTime();
		Assert.InRange(got, before.AddMilliseconds(-1), DateTime.UtcNow);
		// Once the server is disposed, the call fails with a SocketException.
		Assert.ThrowsAny<SocketException>(() => check.GetNetworkTime());
	}
}
