/*
 * Tests the friend list: friends are loaded from slot prefs, fake servers are searched one after
 * another for the room each friend is in, and friends are deleted, added and capped. Manager wires
 * a FriendListManager's scroll view, grid, labels and progress sprite while it is inactive, then
 * activates it so the search starts with everything set. Row finds a list row by its name label
 * among the Player-tagged clones of the item prefab.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

public class FriendSearchTests : GameTest
{
    static FriendListManager Manager()
    {
        GameObject go = Inactive("FriendList", typeof(FriendListManager));
        var m = go.GetComponent<FriendListManager>();
        // Entry i of SceneNames goes with entry i of mapNames: a friend found on Desert is shown
        // as "Hot Desert", and Go loads the Desert scene.
        m.SceneNames = new[] { "Forest", "Desert" };
        m.mapNames = new[] { "Green Forest", "Hot Desert" };
        m.sv = Add<UIScrollView>("ScrollView");
        // The grid sits under the scroll view, and the rows are expected to be parented to it.
        Add<UIGrid>("Grid", m.sv.transform);
        m.countLabel = Add<UILabel>("Count");
        m.loadingLabel = Add<UILabel>("Loading");
        m.loadingSprite = Add<UISprite>("Bar");
        // The progress bar starts empty so that the partial and full values can be checked.
        m.loadingSprite.fillAmount = 0;
        go.SetActive(true);
        return m;
    }

    static FriendListItem Row(string name)
    {
        foreach (GameObject go in GameObject.FindGameObjectsWithTag("Player"))
            if (go.GetComponent<FriendListItem>().nameLabel.text == name) return go.GetComponent<FriendListItem>();
        // Null is returned when no row has that name.
        return null;
    }

    [Fact]
    public void SearchMarksAFriendFoundOnTheSecondServerAndGoesThere()
    {
        ObscuredPrefs.SetInt("Slot", 1);
        // Friend codes and names are parallel slash-separated lists under the slot suffix 1.
        ObscuredPrefs.SetString("Friends_Code1", "ann-id/bob-id");
        ObscuredPrefs.SetString("Friends_Name1", "Ann/Bob");
        GameObject item = Resources.Prefab("FriendItem", typeof(FriendListItem));
        item.tag = "Player";
        var proto = item.GetComponent<FriendListItem>();
        proto.nameLabel = Add<UILabel>("Name", item.transform);
        proto.stateLabel = Add<UILabel>("State", item.transform);
        proto.goBtn = Obj("Go", item.transform);
        // The two rooms hold 4 and 3 players, so the finished search counts 7.
        PhotonServer.AddRoom("Glade", "Forest00", 14, null, 4);
        PhotonServer.AddRoom("Oasis", "Desert00", 14, null, 3, "ann-id");
        FriendListManager m = Manager();

        // At 8.2 s the second server is being checked: Ann has already been found, Bob is still
        // blank and the bar is only partly full.
        Host.Run(8.2f);
        FriendListItem ann = Row("Ann"), bob = Row("Bob");
        Assert.Equal(m.sv.GetComponentInChildren<UIGrid>().transform, ann.transform.parent);
        Assert.Equal("Check : Hot Desert", m.loadingLabel.text);
        Assert.Equal("Hot Desert", ann.stateLabel.text);
        Assert.True(ann.goBtn.activeSelf);
        Assert.Equal("", bob.stateLabel.text);
        Assert.InRange(m.loadingSprite.fillAmount, 0.01f, 0.99f);

        // After another 1.5 s the search has ended: Bob is shown as Offline and the bar is full.
        Host.Run(1.5f);
        Assert.Equal("Offline", bob.stateLabel.text);
        Assert.False(bob.goBtn.activeSelf);
        Assert.Equal(1f, m.loadingSprite.fillAmount);
        Assert.Equal("7", m.countLabel.text);

        // Deleting Bob removes his code and his name from the two lists, keeping them in step.
        bob.OnDel();
        Assert.Equal("ann-id", ObscuredPrefs.GetString("Friends_Code1"));
        Assert.Equal("Ann", ObscuredPrefs.GetString("Friends_Name1"));

        ann.OnGo();
        // After the wait, Go has loaded the friend's scene and saved the room name under
        // INROOMNAME.
        Host.Run(1.1f);
        Assert.Equal("Desert", Application.loadedLevelName);
        Assert.Equal("Oasis", ObscuredPrefs.GetString("INROOMNAME"));
    }

    [Fact]
    public void APauseWhileConnectingToAServerConnectsAgainOnResumeAndTheSearchEnds()
    {
        FriendListManager m = Manager();
        Host.Run(7); // the second server's turn
        while (PhotonNetwork.connectionState != ConnectionState.Connecting) Host.Frame();
        m.SendMessage("OnApplicationPause", true);
        m.SendMessage("OnApplicationPause", false);
        Host.Run(6);
        // Even after the pause the search still finishes within 6 s: the bar is full and "FindEnd"
        // is logged.
        Assert.Equal(1f, m.loadingSprite.fillAmount);
        Assert.Contains("FindEnd", Debug.log);
    }

    [Fact]
    public void FriendsAreAddedInFrontUpToTwentyAndDeletedWithTheirNames()
    {
        ObscuredPrefs.SetInt("Slot", 3);
        FriendListManager m = Manager();
        m.AddFriend("a", "Ann");
        m.AddFriend("b", "Bob");
        m.AddFriend("c", "Cy");
        // Each new friend is put in front, so adding a, b and c gives "c/b/a".
        Assert.Equal("c/b/a", ObscuredPrefs.GetString("Friends_Code3"));
        m.DelFriend("b");
        Assert.Equal("c/a", ObscuredPrefs.GetString("Friends_Code3"));
        Assert.Equal("Cy/Ann", ObscuredPrefs.GetString("Friends_Name3"));

        for (int i = 0; i < 19; i++) m.AddFriend("x" + i, "X");
        Assert.Equal(20, ObscuredPrefs.GetInt("Friends_Count3"));
        // The 2 remaining friends plus x0 to x17 reach 20. The last add, x18, is refused rather
        // than pushing out an older friend, so the list still starts with x17.
        Assert.StartsWith("x17/", ObscuredPrefs.GetString("Friends_Code3"));
    }
}
