/*
 * Connects to Photon and then joins or creates a room for this player, using per-side head counts
 * that rooms publish to the lobby. Start builds the user id and starts JoinChack. While the client
 * is still idle, JoinChack re-arms the single connect attempt made in Update every five seconds.
 * Once connected, OnConnectedToMaster or OnJoinedLobby calls JoinCheck, which runs TribeCheckJoin
 * or ZombieCheckJoin depending on isNoZombieMap. Each of these first retries a stored room name,
 * then takes the first listed room under its cap, else creates a room whose counts start at zero.
 * OnPropertyCheck raises the joining side's count once inside a room.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using ExitGames.Client.Photon;
using System.Collections;
using UnityEngine;

// this component is a much simpler, Unity-way of connecting and joining a random room.

public class ConnectAndJoinRandom : Photon.MonoBehaviour
{
    /// <summary>
    /// Set by ZombieCheckJoin: 0 when the animal code is 90 or above (zombie side), 1 otherwise.
    /// </summary>
    public int tribeCode;
    /// <summary>
    /// Set as soon as a join search starts; from then on Update makes no more connect attempts and
    /// JoinChack ends its loop.
    /// </summary>
    private bool isStartGame = false;
    public bool AutoConnect = true;
    public byte Version = 1;
    /// <summary>
    /// Cleared right after each ConnectUsingSettings call so Update sends one attempt, and set
    /// again by JoinChack when the client has fallen back to PeerCreated.
    /// </summary>
    private bool ConnectInUpdate = true;

    public int maxPlayer = 14;

    public bool isNoZombieMap = true;
    public int maxMeat = 5;
    public int maxGrass = 5;

    public int maxZombie = 3;

    public virtual void Start()
    {
        PhotonNetwork.autoJoinLobby = true;//직접 로비를 거쳐서 방에 입장<--이거 해줘야함

        // The id is the device identifier followed by the name saved for the current slot, so
        // different slots on one device get different ids.
        string userId = UnityEngine.SystemInfo.deviceUniqueIdentifier + ObscuredPrefs.GetString("PlayerName" + GameManager.instans.slot);

        PhotonNetwork.player.userId = userId;
        PhotonNetwork.playerName = userId;

       // Authenticating with the same string keeps the server-side user id equal to the local one;
       // PublishUserId in CreateRoom then exposes it to other players in the room.
       PhotonNetwork.AuthValues = new AuthenticationValues { UserId = PhotonNetwork.playerName };

        StartCoroutine(JoinChack());

   

    }
    public virtual void Update()
    {
        if (ConnectInUpdate && AutoConnect && !PhotonNetwork.connected && !isStartGame)
        {
            Debug.Log("Update() was called by Unity. Scene is loaded. Let's connect to the Photon Master Server. Calling: PhotonNetwork.ConnectUsingSettings();");
            ConnectInUpdate = false;
            // PUN only matches clients with an identical version string, so players in different
            // scenes, or with different stored GameVersion_ or Heck values, never see each other's
            // rooms.
            PhotonNetwork.ConnectUsingSettings(Application.loadedLevelName + ObscuredPrefs.GetFloat("GameVersion_").ToString() + ObscuredPrefs.GetInt("Heck").ToString());
        }
    }
    IEnumerator JoinChack()
    {
      while (true)
      {

            yield return new WaitForSeconds(5);

            // PeerCreated means no connection is under way, so a failed or dropped attempt is
            // retried by Update on the next frame.
            if(PhotonNetwork.connectionStateDetailed == ClientState.PeerCreated)
            {
                ConnectInUpdate = true;
            }

            if(isStartGame)
            {
                break;
            }
      }
      
     
    }
    // below, we implement some callbacks of PUN
    // you can find PUN's callbacks in the class PunBehaviour or in enum PhotonNetworkingMessage
    public virtual void OnConnectedToMaster()
    {
        Debug.Log("OnConnectedToMaster() was called by PUN. Now this client is connected and could join a room. Calling: PhotonNetwork.JoinRandomRoom();");
        Debug.Log("PhotonNetwork.countOfPlayers: " + PhotonNetwork.countOfPlayers);
        JoinCheck();
        isStartGame = true;
    }

    public virtual void OnJoinedLobby()
    {
        Debug.Log("OnJoinedLobby(). This client is connected and does get a room-list, which gets stored as PhotonNetwork.GetRoomList(). This script now calls: PhotonNetwork.JoinRandomRoom();");
        Debug.Log("PhotonNetwork.countOfPlayers: " + PhotonNetwork.countOfPlayers);
        
     
        JoinCheck();
        isStartGame = true;
    }

    void JoinCheck()
    {
        if (isNoZombieMap)
        {
            StartCoroutine(TribeCheckJoin());
        }
        else
        {
            StartCoroutine(ZombieCheckJoin());
        }
    }

    IEnumerator TribeCheckJoin()
    {
        // Waits one second before reading the room list.
        yield return new WaitForSeconds(1);

        bool isOk = false;

        int maxTribeCount = 5;

        string countPropertyKey = "b";

        // Codes below 20 count against GrassCount and maxGrass, all other codes against MeatCount
        // and maxMeat, so the initial 5 and "b" are always replaced.
        if (TagManager.instans.MyAnimalCode < 20)
        {
            maxTribeCount = maxGrass;
            countPropertyKey = "GrassCount";
        }
        else
        {
            maxTribeCount = maxMeat;
            countPropertyKey = "MeatCount";
        }


        string savedRoomName = ObscuredPrefs.GetString("INROOMNAME");
        // A stored room name is tried first and deleted so it is used once; the search below
        // runs only if that join fails.
        if (savedRoomName != string.Empty)
        {

            PhotonNetwork.JoinRoom(ObscuredPrefs.GetString("INROOMNAME"));
            ObscuredPrefs.DeleteKey("INROOMNAME");
            while (PhotonNetwork.connectionStateDetailed == ClientState.Joining) yield return 0;
            // A non-null room after the Joining wait means the stored room was entered.
            if (PhotonNetwork.room != null) yield break;
        }

        Debug.Log(PhotonNetwork.GetRoomList().Length);


        for (int i = 0; i < PhotonNetwork.GetRoomList().Length; ++i)
        {
            RoomInfo game = PhotonNetwork.GetRoomList()[i];

            // The cast needs the key to be present in the room's lobby properties, which
            // CreateRoom supplies; with maxGrass 5, a room at GrassCount 4 is joined and one at 5
            // is skipped.
            if ((int)game.customProperties[countPropertyKey] < maxTribeCount)
            {
                PhotonNetwork.JoinRoom(game.name);
                // isOk only records that a join was requested, not that it succeeded.
                isOk = true;
                break;
            }

        }

        if (!isOk)
        {
            CreateRoom(Application.loadedLevelName + PhotonNetwork.player.userId + Time.deltaTime.ToString(), maxPlayer);
        }
    }


    IEnumerator ZombieCheckJoin()
    {

        yield return new WaitForSeconds(1);

        bool isOk = false;

        int zombieJoinMaxCount = maxZombie;


        // Codes 90 and above are zombies (tribeCode 0); everything else is treated as the living
        // side (tribeCode 1).
        if (TagManager.instans.MyAnimalCode >= 90)
        {
            tribeCode = 0;
        }
        else
        {
            tribeCode = 1;
        }

        string savedRoomName = ObscuredPrefs.GetString("INROOMNAME");
        if (savedRoomName != string.Empty)
        {

            PhotonNetwork.JoinRoom(ObscuredPrefs.GetString("INROOMNAME"));
            ObscuredPrefs.DeleteKey("INROOMNAME");
            while (PhotonNetwork.connectionStateDetailed == ClientState.Joining) yield return 0;
            if (PhotonNetwork.room != null) yield break;
        }


        for (int i = 0; i < PhotonNetwork.GetRoomList().Length; ++i)
        {
            RoomInfo game = PhotonNetwork.GetRoomList()[i];

            // Every listed room is expected to carry ZombieCount, as rooms made by CreateRoom do.
            int zombieCount = (int)game.customProperties["ZombieCount"];


            if (tribeCode == 0)
            {
                // With maxZombie 3, a room holding 2 zombies is joined and one holding 3 is passed
                // over.
                if (zombieCount < zombieJoinMaxCount)
                {
                    PhotonNetwork.JoinRoom(game.name);
                    isOk = true;
                    break;
                }
            }
            else if (tribeCode == 1)
            {
                // Living players are playerCount minus zombies, and their capacity is maxPlayers
                // minus the zombie cap; with maxPlayers 14 and maxZombie 3, a room of 10 players
                // including 2 zombies has 8 living, which is below 11, so it is joined.
                if (game.playerCount - (zombieCount) < game.maxPlayers - zombieJoinMaxCount)
                {
                    PhotonNetwork.JoinRoom(game.name);
                    isOk = true;
                    break;
                }
            }

        }

        if (!isOk)
        {
            CreateRoom("aa", maxPlayer);
        }
    }

    void OnReceivedRoomListUpdate()
    {
    }

    void CreateRoom(string roomName, int playerMaxCount)
    {
        // All three counts start at zero and are listed for the lobby, which is what lets
        // GetRoomList entries expose them to the join coroutines.
        PhotonNetwork.CreateRoom(null, new RoomOptions() { MaxPlayers = (byte)playerMaxCount, IsVisible = true, PublishUserId = true, CustomRoomProperties = new ExitGames.Client.Photon.Hashtable() { { "ZombieCount", 0 }, { "GrassCount", 0 }, { "MeatCount", 0 } }, CustomRoomPropertiesForLobby = new[] { "ZombieCount", "GrassCount", "MeatCount" } }, TypedLobby.Default);
    }

    public virtual void OnPhotonRandomJoinFailed()
    {
        Debug.Log("OnPhotonRandomJoinFailed() was called by PUN. No random room available, so we create one. Calling: PhotonNetwork.CreateRoom(null, new RoomOptions() {maxPlayers = 4}, null);");
        CreateRoom("Grounder", 20);
    }


    public virtual void OnFailedToConnectToPhoton(DisconnectCause cause)
    {
        Debug.LogError("Cause: " + cause);
    }


    public void OnJoinedRoom()
    {
        Debug.Log("OnJoinedRoom() called by PUN. Now this client is in a room. From here on, your game would be running. For reference, all callbacks are listed in enum: PhotonNetworkingMessage");
    }

    /// <summary>
    /// Uses the same code ranges as the join coroutines (below 20 grass, 20 to 89 meat, 90 and
    /// above zombie) and writes the whole property table back with that one count raised by one; it
    /// needs PhotonNetwork.room to be set.
    /// </summary>
    public void OnPropertyCheck()
    {
        string countPropertyKey = "GrassCount";

        if (TagManager.instans.MyAnimalCode < 20)
        {
            countPropertyKey = "GrassCount";
        }
        else if (TagManager.instans.MyAnimalCode < 90)
        {
            countPropertyKey = "MeatCount";
        }
        else
        {
            countPropertyKey = "ZombieCount";
        }

        ExitGames.Client.Photon.Hashtable props = PhotonNetwork.room.customProperties;
        props[countPropertyKey] = (int)props[countPropertyKey] + 1;
        PhotonNetwork.room.SetCustomProperties(props, null, false);
    }


    public void RoomInfoInSceneName(string _sceneName)
    {
        // SceneName is not in the lobby property list set by CreateRoom, so only players inside
        // the room can read it.
        ExitGames.Client.Photon.Hashtable props = PhotonNetwork.room.customProperties;
        props["SceneName"] = _sceneName;
        PhotonNetwork.room.SetCustomProperties(props, null, false);
    }

}
