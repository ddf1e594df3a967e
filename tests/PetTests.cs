/*
 * Follows a pet through its life on the joined map. A saved baby value makes the spawner create
 * the pet and its name plate. The test then moves the player and some food and checks the pet's
 * NavMeshAgent target, state and eating animation. It also checks that a remote player's pet copy
 * takes its position from the network stream, and that OnDie removes both the pet and its plate.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

public class PetTests : GameTest
{
    [Fact]
    public void ThePetFollowsItsPlayerToItsFoodAndDiesWithItsPlate()
    {
        // The Pet and PetNameUi prefabs are registered before the map is built so the spawner can
        // instantiate them.
        GameObject prefab = Resources.Prefab("Pet", typeof(PhotonView), typeof(NavMeshAgent), typeof(PetController), typeof(UiTargetFollow));
        Add<Animator>("Body", prefab.transform);
        var ui = Resources.Prefab("PetNameUi", typeof(PhotonView), typeof(PetNmaUi)).GetComponent<PetNmaUi>();
        ui.label = Add<UILabel>("Name", ui.transform);
        ui.gradeSprite = Add<UISprite>("Grade", ui.transform);
        // A Baby0 value of 100 gets a pet spawned for slot 0, and its plate reads Bambi's Baby.
        ObscuredPrefs.SetInt("Baby0", 100);
        MapScene scene = MapScene.Build(7);
        scene.JoinRoom();

        GameObject pet = scene.spawner.petObj;
        var pc = pet.GetComponent<PetController>();
        var nv = pet.GetComponent<NavMeshAgent>();
        PetNmaUi plate = pet.GetComponent<UiTargetFollow>().targetUi.GetComponent<PetNmaUi>();
        Assert.Equal("Bambi's Baby", plate.label.text);
        Transform player = scene.player.transform;
        // With the player 20 away the pet moves to it; 2 units off (pet at 18) it idles and its
        // agent stops. When the player jumps to 100, the pet is placed at the player's position.
        player.position = new Vector3(20, 0, 0);
        Host.Frame();
        Assert.Equal(PetController.PetState.Move, pc._petState);
        Assert.Equal(player.position, nv.destination);
        pet.transform.position = new Vector3(18, 0, 0);
        Host.Frame();
        Assert.Equal(PetController.PetState.Idle, pc._petState);
        Assert.True(nv.isStopped);
        player.position = new Vector3(100, 0, 0);
        Host.Frame();
        Assert.Equal(player.position, pet.transform.position);

        GameObject food = Obj("Grass");
        food.transform.position = new Vector3(104, 0, 0);
        // Setting eatObj on the player sends the pet to the food within two frames; at 2 units
        // from it (102 vs 104) the pet eats and its animator shows IsEat.
        scene.player.GetComponent<ThirdPersonController>().eatObj = food;
        Host.Frame();
        Host.Frame();
        Assert.Equal(food.transform.position, nv.destination);
        pet.transform.position = new Vector3(102, 0, 0);
        Host.Frame();
        Assert.True(pc.isEat && pet.GetComponentInChildren<Animator>().GetBool("IsEat"));

        // Another player's pet follows its stream.
        GameObject copy = PhotonNetwork.Instantiate("Pet", Vector3.zero, Quaternion.identity, 0);
        // Ownership passes to a remote player before the next frame, so this copy takes the
        // stream's position (30, 0, 0).
        copy.GetPhotonView().ownerId = PhotonServer.AddRemotePlayer("Rex").ID;
        Host.Frame();
        PhotonServer.Serialize(copy.GetPhotonView(), new PhotonStream(false, new Vector3(30, 0, 0), Quaternion.identity, 1f));
        Host.Frame();
        Assert.Equal(new Vector3(30, 0, 0), copy.transform.position);

        pet.SendMessage("OnDie");
        Host.Frame();
        Assert.True(!pet && !plate);
    }
}
