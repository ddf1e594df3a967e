/*
 * Drives the animal controller and its animator state behaviours through simulated frames. Each
 * test builds a scene object carrying the components the controller sits beside, feeds keys, axes
 * or time through Input and Host, and reads back animator parameters, rigidbody torque, positions
 * and active flags. Animal() is the shared builder for the controller tests. The zombie and
 * ragdoll tests assemble their own hierarchies inactive and switch them on only after every field
 * is wired.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class AnimalControllerTests : GameTest
{
	/// <summary>
	/// Builds a bare animal named Raptor with the controller added last, after its Animator,
	/// Rigidbody, BoxCollider and HashIDsMonsters; callers reach those through GetComponent on the
	/// returned controller.
	/// </summary>
	static MonsterController Animal()
	{
		GameObject go = Obj("Raptor");
		go.AddComponent<Animator>();
		go.AddComponent<Rigidbody>();
		go.AddComponent<BoxCollider>();
		go.AddComponent<HashIDsMonsters>();
		return go.AddComponent<MonsterController>();
	}

	[Fact]
	public void KeysAndAxesDriveTheAnimatorAndTheTurn()
	{
		MonsterController mc = Animal();
		Animator anim = mc.GetComponent<Animator>();
		Rigidbody body = mc.GetComponent<Rigidbody>();
		Input.SetAxis("Vertical", 1);
		Input.SetAxis("Horizontal", 0.5f);
		// Any index other than 0 or 1 reads or writes z here, unlike Unity, which throws
		// IndexOutOfRangeException for an index outside 0 to 2.
		foreach (KeyCode k in new[] { KeyCode.W, KeyCode.LeftShift, KeyCode.H, KeyCode.Alpha2, KeyCode.K }) Input.SetKey(k, true);
		Input.SetMouseButton(0, true);
		Input.SetMouseButton(2, true);
		// Jump is a single press rather than a held key, which is why the second frame expects the
		// Jump bool to have cleared.
		Input.PressButton("Jump");
		Host.Frame();
		// The full forward axis must reach the animator as 0.08 (2 × 0.04) and the half horizontal
		// axis also as 0.08 (0.5 × 0.16), compared to four decimals.
		Assert.Equal(2 * 0.04f, anim.GetFloat("Vertical"), 4);
		Assert.Equal(0.5f * 0.16f, anim.GetFloat("Horizontal"), 4);
		// FowardPressed is the exact parameter name the controller writes, spelling included;
		// changing the string here would check a different parameter.
		foreach (string on in new[] { "Run", "Jump", "Attack", "FowardPressed", "Shift", "Damaged", "Stunned" }) Assert.True(anim.GetBool(on), on);
		Assert.False(anim.GetBool("Walk") || anim.GetBool("Stand"));
		// The array comparison demands exactly one trigger, Death, after the frame, so an extra or
		// repeated trigger fails it.
		Assert.Equal(new[] { "Death" }, anim.triggers);

		Host.Frame();
		Assert.False(anim.GetBool("Jump"));
		// On the second frame the yaw torque is 7.5 with Horizontal at 0.5 and Vertical at 1;
		// turning Vertical to -1 is expected to flip its sign.
		Assert.Equal(7.5f, body.torque.y, 3);
		Input.SetAxis("Vertical", -1);
		Host.Frame();
		// The torque is zeroed by hand before the last frame so the -7.5 read next holds only what
		// that frame applied.
		body.torque = Vector3.zero;
		Host.Frame();
		Assert.Equal(-7.5f, body.torque.y, 3);
	}

	[Fact]
	public void AnAnimalSetDownAboveTheGroundSettlesAtItsHeight()
	{
		MonsterController mc = Animal();
		mc.transform.position = new Vector3(0, 5, 0);
		// Dropped from y = 5, the animal must settle at y = 1 within two simulated seconds, and
		// the second run checks that it then stays at that height.
		Host.Run(2f);
		Assert.Equal(1f, mc.transform.position.y, 3);
		Host.Run(2f);
		Assert.Equal(1f, mc.transform.position.y, 3);
	}

	[Fact]
	public void StateBehavioursPickVariantsAndTheFifthIdleLoopMakesItTired()
	{
		MonsterController mc = Animal();
		Animator anim = mc.GetComponent<Animator>();
		Host.Frame();
		anim.currentState = "IdleBlend";
		var idle = new IdleBehavior();
		// The state info is fetched on each call of enter, so it follows later changes of
		// currentState.
		Action enter = () => idle.OnStateEnter(anim, anim.GetCurrentAnimatorStateInfo(0), 0);
		// A frame runs after each of the first four entries; the fifth entry follows with no frame
		// between, and only then are Tired 5 and Random 3 expected.
		for (int i = 0; i < 4; i++, Host.Frame()) enter();
		Assert.Equal(0, anim.GetInteger("Random"));
		enter();
		Assert.Equal(5, mc.Tired);
		Assert.Equal(3, anim.GetInteger("Random"));
		anim.currentState = "Walk";
		Host.Frame();
		// A frame in the Walk state must bring Tired and Random back so that their sum is 0.
		Assert.Equal(0, mc.Tired + anim.GetInteger("Random"));

		// seen calls the action 300 times, reads the parameter after each call and returns the
		// distinct readings sorted, so each assertion below requires every listed value to turn up
		// within 300 tries and no other value ever to appear; integer parameters are widened to
		// float by the Func<float> read.
		Func<Action, Func<float>, float[]> seen = (act, read) => Enumerable.Range(0, 300).Select(i => { act(); return read(); }).Distinct().OrderBy(x => x).ToArray();
		// RandomIdle must cover 0 to 6, AttackID and DirectionHit 0 to 5, and the death variant
		// only 0 or 1.
		Assert.Equal(new float[] { 0, 1, 2, 3, 4, 5, 6 }, seen(enter, () => anim.GetFloat("RandomIdle")));
		Assert.Equal(new float[] { 0, 1, 2, 3, 4, 5 }, seen(() => new AttackBehavior().OnStateMachineEnter(anim, 0), () => anim.GetInteger("AttackID")));
		Assert.Equal(new float[] { 0, 1, 2, 3, 4, 5 }, seen(() => new InjuredBehavior().OnStateMachineEnter(anim, 0), () => anim.GetInteger("DirectionHit")));
		Assert.Equal(new float[] { 0, 1 }, seen(() => new DeathBehavior().OnStateMachineEnter(anim, 0), () => anim.GetInteger("Random")));
	}

	[Fact]
	public void ZombieBodyDropsTheChosenPartPosedWithItsMaterialsAndRestoresItAfterDeath()
	{
		PhotonServer.EnterRoom();
		GameObject piece = Resources.Prefab("RightArm");
		// The RightArm prefab gets a mesh and the same R UpperArm/R Forearm/R Hand chain by name
		// as the zombie, so its spawned copy can be compared bone for bone with the zombie's hand.
		Obj("Mesh", piece.transform).AddComponent<SkinnedMeshRenderer>();
		Obj("R Hand", Obj("R Forearm", Obj("R UpperArm", piece.transform).transform).transform);

		// The zombie is built inactive and switched on only after its skin, bones, body-part
		// arrays and ragdoll link are set.
		GameObject zombie = Inactive("Zombie", typeof(PhotonView), typeof(Animator), typeof(ChangeMaterials), typeof(Dismember), typeof(ZombieRagdoll));
		var skin = Obj("Skin", zombie.transform).AddComponent<SkinnedMeshRenderer>();
		skin.sharedMaterials = new[] { new Material() };
		Transform upper = Obj("R UpperArm", zombie.transform).transform;
		upper.gameObject.AddComponent<MemberBone>();
		Transform hand = Obj("R Hand", Obj("R Forearm", upper).transform).transform;
		hand.position = new Vector3(1, 2, 5);
		var dism = zombie.GetComponent<Dismember>();
		// Index 1 of CurrentBodyParts is RArm and the prefab sits only at index 1 of
		// SeparatedBodyParts, so the RightArm choice is expected to hide RArm and spawn
		// RightArm(Clone).
		dism.CurrentBodyParts = new[] { "Head", "RArm", "LArm", "Belly" }.Select(n => Obj(n, zombie.transform)).ToArray();
		dism.SeparatedBodyParts = new GameObject[] { null, piece, null };
		dism.bodypart = Dismember.BodyPart.RightArm;
		zombie.GetComponent<ZombieRagdoll>().dism = dism;
		zombie.SetActive(true);

		Host.Run(0.6f);
		Assert.False(dism.CurrentBodyParts[1].activeSelf);
		Transform arm = GameObject.Find("RightArm(Clone)").transform;
		// The spawned arm's hand must land on the zombie's hand at (1, 2, 5), and its mesh must
		// carry the zombie skin's shared materials element by element.
		Assert.Equal(hand.position, arm.Find("R UpperArm/R Forearm/R Hand").position);
		Assert.Equal(skin.sharedMaterials, arm.Find("Mesh").GetComponent<SkinnedMeshRenderer>().materials);

		// Leaving the death state must show RArm again; five seconds later the zombie itself is
		// expected to be destroyed, which Assert.False reads through the implicit bool of
		// UnityEngine.Object.
		new DeathBehavior().OnStateExit(zombie.GetComponent<Animator>(), default(AnimatorStateInfo), 0);
		Assert.True(dism.CurrentBodyParts[1].activeSelf);
		Host.Run(5f);
		Assert.False(zombie);
	}

	[Fact]
	public void SetRagdollAppliesItsSettingsToEveryChildBodyAndJoint()
	{
		// Rigidbodies on Hips and on its child Leg check that the settings reach a grandchild as
		// well as a direct child; the root has none.
		GameObject go = Inactive("Ragdoll", typeof(Set_Ragdoll));
		var set = go.GetComponent<Set_Ragdoll>();
		set.mass = 3;
		set.isDragInfinity = true;
		GameObject leg = Obj("Leg", Obj("Hips", go.transform).transform);
		leg.transform.parent.gameObject.AddComponent<Rigidbody>();
		leg.AddComponent<Rigidbody>();
		var j = leg.AddComponent<CharacterJoint>();
		go.SetActive(true);
		Host.Frame();
		// With isDragInfinity on, every rigidbody must end with mass 3, infinite drag and a max
		// angular velocity of 0.1 after one frame.
		Assert.All(go.GetComponentsInChildren<Rigidbody>(), r => Assert.Equal((3f, float.PositiveInfinity, 0.1f), (r.mass, r.drag, r.maxAngularVelocity)));
		Assert.True(j.enableProjection);
		// The joint must get projection, twist limits of -70 and 70, and both swing limits at 70.
		Assert.Equal(new[] { -70f, 70f, 70f, 70f }, new[] { j.lowTwistLimit.limit, j.highTwistLimit.limit, j.swing1Limit.limit, j.swing2Limit.limit });
	}
}
