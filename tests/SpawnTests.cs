/*
 * Joins a room on map 7 and checks that spawning sets up everything around the local player. The
 * checks cover a view marked as mine and a body tagged MY, a name plate whose grade sprite follows
 * the saved level, and the friend's name label. They also cover a join line in chat, the room's
 * grass count, a hidden loading panel, a follow camera on the player and a named pet.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

public class SpawnTests : GameTest
{
    [Fact]
    public void JoiningARoomSpawnsThePlayerWithItsPlateEntryChatLineCameraAndPet()
    {
        // Slot 0 is saved at level 37, which should show on the plate as the class_ui_3 grade
        // sprite.
        ObscuredPrefs.SetInt("PlayerLevel0", 37);
        ObscuredPrefs.SetInt("Baby0", 100);
        MapScene scene = MapScene.Build(7);
        scene.JoinRoom();

        Assert.NotNull(scene.player);
        Assert.True(scene.player.GetComponent<PhotonView>().isMine);
        Assert.Equal("MY", scene.player.transform.Find("Body").tag);
        var plate = scene.player.GetComponent<UiTargetFollow>().targetUi.GetComponent<PlayerNameUi>();
        Assert.Equal("class_ui_3", plate.gradeSprite.spriteName);
        Assert.Equal("Bambi", scene.spawner.friendObject.GetComponent<FriendPhotonObject>().nameLabel.text);
        Assert.Equal("[FFFF00]Bambi In", scene.chat.chatList[0]);
        Assert.Equal(1, (int)PhotonNetwork.room.customProperties["GrassCount"]);
        Assert.False(Object.FindObjectOfType<LoadingPanel>().loadingObj.activeSelf);
        Assert.True(scene.spawner.isCamPlayer);
        var cam = scene.spawner.camObj.GetComponent<FollowCamera>();
        Assert.Same(scene.player.transform, cam.target);
        // The camera starts at a fixed offset of 22 up and 15 back from the player.
        Assert.True(cam.transform.position == scene.player.transform.position + new Vector3(0, 22, -15));
        Assert.Equal("Bambi's Baby", scene.spawner.petObj.GetComponent<PetController>().NameUiObj.GetComponent<PetNmaUi>().label.text);
    }
}
