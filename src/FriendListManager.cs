/*
 * Loads one slot's saved friend codes and names, spawns a list item for each friend, and then
 * visits each Photon server in SceneNames in turn to find which friends are in a room there.
 * FindFriend runs the sequence. For each server it connects and waits for OnJoinedLobby to set
 * isOnLobby, then calls FindFriends. It waits for Update to copy PhotonNetwork.Friends into
 * tempFriendSevers, isTempFriendOns and roomNames and raise isFEnd, and then disconnects and moves
 * on. Objects tagged "Player" get SetCheck after each server and FinalCheck after the last one.
 * OnGoButton uses a friend's recorded server and room to load a scene, while AddFriend and
 * DelFriend edit the slash-separated lists stored for the slot.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FriendListManager : Photon.MonoBehaviour {

    #region Variables.
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so it refers to a manager only while one exists; if
    /// two exist, the later Awake wins.
    /// </summary>
    public static FriendListManager instance;

    /// <summary>
    /// Sum of players in rooms, added up in OnJoinedLobby over the servers visited.
    /// </summary>
    public int total;
    //밑의 짝꿍 리스트의 접속 서버 인덱스 및 온라인 여부를 저장
    public string[] SceneNames;
    /// <summary>
    /// Indexed by connectNum alongside SceneNames for the loading label, so it needs at least as
    /// many entries.
    /// </summary>
    public string[] mapNames;
    /// <summary>
    /// Sized to the friend count in FetchFriendsFromCommunity and filled by Update with the room a
    /// friend was found in.
    /// </summary>
    public string[] roomNames;

    /// <summary>
    /// Parsed from the saved string; index i lines up with friendListOfSomeCommunity_Name[i] and
    /// with the three per-friend arrays.
    /// </summary>
    public string[] friendListOfSomeCommunity;
    public string[] friendListOfSomeCommunity_Name;

    public Rect GuiRect;

    /// <summary>
    /// Read in Awake and appended to every friend pref key, so each slot keeps its own list; Awake
    /// runs before Start, so the fetches see it.
    /// </summary>
    public int slot;

    public UILabel countLabel, loadingLabel;
    public UISprite loadingSprite;
    public UIScrollView sv;

    /// <summary>
    /// Index of the server whose lobby was joined last; Update stores it for friends it finds, and
    /// the loading bar uses it.
    /// </summary>
    private int searchServerIndex = 0;

    private float timer = 0;
    public float ver;
    /// <summary>
    /// isFEnd is raised by Update once results are processed and cleared by FindFriend for each
    /// server; isFiStart limits FindFriends to one call per lobby join.
    /// </summary>
    public bool isFEnd, isFiStart;
    /// <summary>
    /// Set once every server has been visited; from then on Update holds the bar full.
    /// </summary>
    private bool isFinal;
    public bool isOnLobby;
    /// <summary>
    /// Per friend, the SceneNames index where the friend was first seen in a room; it stays 0 if
    /// the friend is never found.
    /// </summary>
    public int[] tempFriendSevers;
    public bool[] isTempFriendOns;

    /// <summary>
    /// Kept so OnGoButton can stop the search before leaving the scene.
    /// </summary>
    private Coroutine findFriendRoutine;
    #endregion


    #region Flow.
    public int TestNum = 9;

    void Awake()
    {
        // Appended to the game version string given to ConnectUsingSettings, so clients with
        // different values end up in separate Photon version groups.
        ver = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetFloat("GameVersion_");
        instance = this;
        slot = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("Slot");
    }

    void OnDestroy ()
    {
        instance = null;
    }

    void Start()
    {
        PhotonNetwork.playerName = SystemInfo.deviceUniqueIdentifier;
        // Fetching the codes also allocates the per-friend arrays that Update indexes, so this
        // must run before any results arrive.
        friendListOfSomeCommunity = this.FetchFriendsFromCommunity();
        friendListOfSomeCommunity_Name = this.FetchFriendsFromCommunityName();
        GuiRect = new Rect(Screen.width / 4, 80, Screen.width / 2, Screen.height - 100);

        // Splitting an empty saved string yields one empty element, so this test means there are
        // no friends and no items are spawned.
        if(friendListOfSomeCommunity.Length == 1 && friendListOfSomeCommunity[0] == string.Empty) //Check the presence of a friend
        {
        }
        else {
            //prefab Friend Instantiate
            for (int i = 0; i < friendListOfSomeCommunity.Length; ++i)
            {
                // Init reads the name at the same index as the code, so the name list needs at
                // least as many entries as the code list.
                GameObject Item = (GameObject)Instantiate(Resources.Load("FriendItem"), Vector3.zero, Quaternion.identity); // 클래스 아이템 생성
                Item.GetComponent<FriendListItem>().Init(friendListOfSomeCommunity_Name[i], i, friendListOfSomeCommunity[i]);
            }
        }

        // Lays out the spawned items in the grid, then moves the scroll view back to its start.
        sv.GetComponentInChildren<UIGrid>().Reposition();
        sv.ResetPosition();

        // First connection, to SceneNames[0], which FindFriend's opening FindFriends call uses.
        PhotonNetwork.ConnectUsingSettings(SceneNames[0] + ver + CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("Heck"));
        findFriendRoutine = StartCoroutine(FindFriend());
    }


    void Update()
    {
        // PhotonNetwork.Friends follows the order of friendListOfSomeCommunity passed to
        // FindFriends, so friendIndex indexes the parallel arrays. A friend already marked keeps the
        // first server index found.
        if (isOnLobby && PhotonNetwork.Friends != null)
        {
            int friendIndex = 0;
            foreach (FriendInfo fi in PhotonNetwork.Friends)
            {
                // Friends already found are skipped, so a later server never overwrites their
                // first server index or room.
                if (!isTempFriendOns[friendIndex])
                {
                
                    if(fi.IsInRoom)
                    {
                        tempFriendSevers[friendIndex] = searchServerIndex;    //searchServerIndex은 여러 서버를 서치하는 Coroutin에서 처리됨
                        isTempFriendOns[friendIndex] = true;
                        roomNames[friendIndex] = fi.Room;
                    }
                }
                friendIndex = friendIndex + 1;
            }
            // Raised whenever this block runs, which is what lets FindFriend's inner loop finish
            // for the current server.
            isFEnd = true;
        }


        if (isFinal == true)
            loadingSprite.fillAmount = 1;
        else
        {
            // The bar eases toward searchServerIndex / SceneNames.Length at 1/25 per second. With 4 servers
            // and searchServerIndex 2 the target is 0.5, which takes about 12.5 s from 0. Once the bar is at
            // or past the target it snaps to it.
            if ((float)searchServerIndex / SceneNames.Length > loadingSprite.fillAmount)
                loadingSprite.fillAmount += Time.deltaTime / 25;
            else
                loadingSprite.fillAmount = (float)searchServerIndex / SceneNames.Length;
        }

        // Unity maps the Android back button to Escape, so this quits the app.
        if (Input.GetKeyDown(KeyCode.Escape))   Application.Quit();
    }

    IEnumerator FindFriend()
    {
        // Gives the connection from Start two seconds, queries there, waits two more seconds for
        // results, and disconnects before the per-server loop.
        yield return new WaitForSeconds(2f);
        PhotonNetwork.FindFriends(friendListOfSomeCommunity);   //우선 지금 서버입장에서 검색
        yield return new WaitForSeconds(2);
        PhotonNetwork.Disconnect();
        yield return new WaitForSeconds(1.5f);

        // Reset so the label counts only servers visited by this loop.
        total = 0;
        int connectNum = 0;
        // One pass per SceneNames entry; with 3 entries connectNum goes 0, 1, 2, becomes 3, and
        // the break below ends the loop.
        while (true)
        {
            // Cleared before connecting, so both Update and the inner loop wait for this server's
            // OnJoinedLobby.
            isOnLobby = false;
            isFiStart = false;

            PhotonNetwork.ConnectUsingSettings(SceneNames[connectNum] + ver + CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("Heck"));

            while (true)
            {
                yield return new WaitForSeconds(0.02f);
                // A pause drops the connection (OnApplicationPause), so this server is joined again
                // on resume.
                if (PhotonNetwork.connectionState == ConnectionState.Disconnected)
                {
                    isOnLobby = false;
                    isFiStart = false;
                    PhotonNetwork.ConnectUsingSettings(SceneNames[connectNum] + ver + CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("Heck"));
                }
                // Runs once per lobby join; a reconnect clears isFiStart, so the query is sent
                // again.
                if (isOnLobby && !isFiStart)
                {
                    isFiStart = true;
                    Debug.Log("InSever : " + SceneNames[connectNum]);
                    searchServerIndex = connectNum;
                    loadingLabel.text = "Check : " + mapNames[connectNum];
                    PhotonNetwork.FindFriends(friendListOfSomeCommunity);
                }
                // There is no timeout, so the loop waits as long as the lobby is not joined.
                if (isFEnd)
                    break;
            }

            yield return new WaitForSeconds(0.5f);
            // SendMessage with DontRequireReceiver skips objects that have no SetCheck method.
            GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
            foreach (GameObject player in players)
            {
                player.SendMessage("SetCheck", SendMessageOptions.DontRequireReceiver);
            }
            
            yield return new WaitForSeconds(0.5f);
            PhotonNetwork.Disconnect();

            connectNum++;
            isOnLobby = false;
            isFEnd = false;
            yield return new WaitForSeconds(0.5f);
            if (SceneNames.Length <= connectNum)
                break;
            yield return new WaitForSeconds(0.5f);
        }

        // Sent once, after the last server has been checked.
        GameObject[] friendItems = GameObject.FindGameObjectsWithTag("Player");
        foreach (GameObject player in friendItems)
        {
            player.SendMessage("FinalCheck", SendMessageOptions.DontRequireReceiver);
        }
        isFinal = true;
        loadingSprite.fillAmount = 1;
        Debug.Log("FindEnd");
    }
    #endregion

    #region Function.    

    /// <summary>
    /// Photon calls this after a lobby is joined; FindFriend polls the flag it sets.
    /// </summary>
    void OnJoinedLobby()  // Lobby callBack
    {
        isOnLobby = true;
        Debug.Log("===============OnJoinedLobby");
        Debug.Log("PhotonNetwork.countOfPlayers: " + PhotonNetwork.countOfPlayers);
        Debug.Log("PhotonNetwork.countOfPlayersInRooms: " + PhotonNetwork.countOfPlayersInRooms);
        // Adds up players in rooms over the lobbies the loop joins, each server once (FindFriend
        // starts the sum again), so the label shows a running sum across servers.
        total += PhotonNetwork.countOfPlayersInRooms;
        countLabel.text = total.ToString();
    }

    public string[] FetchFriendsFromCommunity() //기본 친구관리.+ slot
    {
        // "a/b/c" gives 3 codes, and the three arrays are created with 3 slots each, starting as
        // 0, false and null.
        string[] friendList = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetString("Friends_Code" + slot).Split('/');
        tempFriendSevers = new int[friendList.Length];
        isTempFriendOns = new bool[friendList.Length];
        roomNames = new string[friendList.Length];
        return friendList;
    }
    public string[] FetchFriendsFromCommunityName() //기본 친구관리.+ slot
    {
        return CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetString("Friends_Name" + slot).Split('/');
    }
    public void OnUpdatedFriendList()
    {
    }

    // 친구 추가
    public void AddFriend(string AddCode, string AddName)
    {
        // Adding stops at 20 by the stored counter, which is kept apart from the list's actual
        // length.
        if (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("Friends_Count" + slot) < 20)
        {
            CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("Friends_Count" + slot, CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("Friends_Count" + slot) + 1);
            // The new friend goes first: "b" plus "a" becomes "a/b". An empty list stores the bare
            // code, so there is no trailing slash.
            if (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetString("Friends_Code" + slot) != string.Empty)
            {
                CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetString("Friends_Code" + slot, AddCode + "/" + CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetString("Friends_Code" + slot));
                CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetString("Friends_Name" + slot, AddName + "/" + CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetString("Friends_Name" + slot));
            }
            else
            {
                CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetString("Friends_Code" + slot, AddCode);
                CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetString("Friends_Name" + slot, AddName);
            }
            Debug.Log(CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetString("Friends_Code" + slot));
        }
    }

    // 친구삭제
    public void DelFriend(string deleteCode)
    {
        // Rebuilds both lists and drops every entry equal to deleteCode, so duplicate codes all
        // go.
        string[] friendCodes = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetString("Friends_Code" + slot).Split('/');
        string[] friendNames = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetString("Friends_Name" + slot).Split('/');

        string remainingCodes = string.Empty;
        string remainingNames = string.Empty;

        for (int i = 0; i < friendCodes.Length; ++i)
        {
            if (friendCodes[i] == deleteCode)
            {
                continue;
            }

            // The first kept entry starts the string and later ones are joined with '/': deleting
            // "b" from "a/b/c" leaves "a/c".
            if (remainingCodes != string.Empty)
            {
                remainingCodes = remainingCodes + "/" + friendCodes[i];
                remainingNames = remainingNames + "/" + friendNames[i];
            }
            else if (deleteCode != string.Empty)
            {
                remainingCodes = friendCodes[i];
                remainingNames = friendNames[i];
            }
        }

        // The counter is lowered by one for each call.
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("Friends_Count" + slot, CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("Friends_Count" + slot) - 1);
        Debug.Log("Final : " + remainingCodes);
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetString("Friends_Code" + slot, remainingCodes);
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetString("Friends_Name" + slot, remainingNames);
    }

    /// <summary>
    /// A coroutine, so callers must start it with StartCoroutine. It stops the search, disconnects,
    /// and saves the friend's room under "INROOMNAME". After one second it loads the scene for the
    /// friend's server; a friend never found has index 0 and therefore gets the first scene.
    /// </summary>
    public IEnumerator OnGoButton(int inIndex)
    {
        Debug.Log("isOnLobby ? " + isOnLobby + " : " + inIndex);
        if (findFriendRoutine != null)
            StopCoroutine(findFriendRoutine);
        PhotonNetwork.Disconnect();
        isOnLobby = false;
        int serverIndex = tempFriendSevers[inIndex];

        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetString("INROOMNAME", roomNames[inIndex]);

        yield return new WaitForSeconds(1);
        // SceneNames entries serve both as scene names here and as the version prefix for
        // connecting.
        Application.LoadLevel(SceneNames[serverIndex]);
    }

    void OnApplicationPause(bool pauseStatus)
    {
        // Drops the connection while the app is in the background; FindFriend connects again.
        if (pauseStatus)
        {
            // Disconnects only if a connection exists.
            if (PhotonNetwork.connectionState != ConnectionState.Disconnected)
                PhotonNetwork.Disconnect();
        }
    }
    #endregion
}
