/*
 * Keeps a room-wide clock on the master client and uses it to spawn a zombie monster once per
 * elapsed hour, and, in boss zones, to summon a boss after monsters have been missing for a while.
 * The master streams the clock, the hourly counter and the boss countdown to the other clients,
 * which overwrite their own copies. After 24 hours of room time the room is hidden from listings.
 * Separately, any client with isHeck set sends one SetNoHeck RPC to the owner of heckUser.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class RoomVisibleManager : Photon.MonoBehaviour
{
    public ObscuredFloat timer = 0;
    public ObscuredInt monIndex = 0;

    #region instance
    /// <summary>
    /// Set by SetStart; until then the master never claims ownership of this view.
    /// </summary>
    bool isStart;

    /// <summary>
    /// Seconds the boss countdown restarts from, both after a summon and whenever a monster is
    /// seen.
    /// </summary>
    ObscuredFloat bossReTime = 180;

    /// <summary>
    /// Counts down only while no monster has been found. The first value is 15, and after that it
    /// restarts from bossReTime.
    /// </summary>
    float bossCoolTime = 15;

    /// <summary>
    /// Delay before the first monster search. Nothing here resets it, so after five seconds the
    /// search runs on every master frame.
    /// </summary>
    float findCoolTime = 5;

    bool isMonsterFound = true;

    public static RoomVisibleManager instance;
    #endregion
    public bool isHeck;

    public GameObject heckUser;

    public bool isBossZone;

    void Awake()
    {
        instance = this;
    }

    public void SetStart()
    {
        isStart = true;
    }

    void Update()
    {
        // On the frame the master takes ownership, the else branch is skipped, so the clock does
        // not advance that frame.
        if (isStart && PhotonNetwork.isMasterClient &&
            photonView.owner == null)
        {
            photonView.TransferOwnership(PhotonNetwork.masterClient);
        }
        else
        {
            if (PhotonNetwork.isMasterClient)
            {
                timer += Time.deltaTime;

                if (isMonsterFound == false)
                {
                    bossCoolTime -= Time.deltaTime;
                }

                findCoolTime -= Time.deltaTime;

                MonCheck();
            
                if (isBossZone)
                {
                    if (findCoolTime <= 0)
                    {
                        if(GameObject.FindGameObjectWithTag("Monster"))
                        {
                            isMonsterFound = true;
                            // Seeing any monster rearms the full countdown, so a boss comes only
                            // after bossCoolTime seconds in a row with no monster found.
                            bossCoolTime = bossReTime;
                        }
                        else
                        {
                            isMonsterFound = false;
                        }

                    }

                    if (bossCoolTime <= 0)
                    {
                        bossCoolTime = bossReTime;
                        GameManager.instans.BossSummon();
                    }
                }
            }
            
        }

        if (isHeck)
        {
            if (heckUser)
            {
                PhotonView pv =
                heckUser.GetPhotonView();

                pv.RPC("SetNoHeck", pv.owner);
            }
            // The flag is cleared even when heckUser is missing, so the RPC is attempted at most
            // once per setting.
            isHeck = false;
        }
    }

    void MonCheck()
    {
        if (GameManager.instans.isMonsterZone == false)
        {
            return;

        }

        // Integer division truncates, so a timer of 7199 seconds gives 1 hour.
        int secondsPerHour = 3600; 

        int hours = (int)(timer / secondsPerHour);

        // monIndex is the next hour to handle. At timer 0, hours 0 >= 0 moves it to 1. At 3600
        // seconds it moves to 2, and so on. It advances even when the spawn below is skipped.
        if (hours >= monIndex)
        {
            monIndex++;
            GameObject[] monsters =
               GameObject.FindGameObjectsWithTag("Monster");

            if (monsters.Length >= 1)
            {
                return;
            }

            GameManager.instans.OnZombieMonsterInstantiate();
        }
    }

    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
       
        // Writes and reads must keep this order and these types (float, int, float), or the
        // receiving side misreads the stream.
        if (stream.isWriting)
        {
            //time
            stream.SendNext((float)timer);
            stream.SendNext((int)monIndex);
            stream.SendNext(bossCoolTime);

            // 86400 seconds is 24 hours. Only the writing side, the owner, hides the room.
            if (timer >= 3600f * 24f)
            {
                PhotonNetwork.room.visible = false;
            }
        }
        else
        {
            timer = (float)stream.ReceiveNext();
            monIndex = (int)stream.ReceiveNext();
            bossCoolTime = (float)stream.ReceiveNext();
        }
    }
}
