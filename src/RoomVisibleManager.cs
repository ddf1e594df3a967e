using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class RoomVisibleManager : Photon.MonoBehaviour
{
    public ObscuredFloat timer = 0;
    public ObscuredInt monIndex = 0;

    #region instance
    bool isStart;

    ObscuredFloat bossReTime = 180;

    float bossColl = 15;

    float findColl = 5;

    bool isCheck = true;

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

                if (isCheck == false)
                {
                    bossColl -= Time.deltaTime;
                }

                findColl -= Time.deltaTime;

                MonCheck();
            
                if (isBossZone)
                {
                    if (findColl <= 0)
                    {
                        if(GameObject.FindGameObjectWithTag("Monster"))
                        {
                            isCheck = true;
                            bossColl = bossReTime;
                        }
                        else
                        {
                            isCheck = false;
                        }

                    }

                    if (bossColl <= 0)
                    {
                        bossColl = bossReTime;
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
            isHeck = false;
        }
    }

    void MonCheck()
    {
        if (GameManager.instans.isMonsterZone == false)
        {
            return;

        }

        int time = 3600; 

        int mok = (int)(timer / time);

        if (mok >= monIndex)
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
       
        if (stream.isWriting)
        {
            //time
            stream.SendNext((float)timer);
            stream.SendNext((int)monIndex);
            stream.SendNext(bossColl);

            if (timer >= 3600f * 24f)
            {
                PhotonNetwork.room.visible = false;
            }
        }
        else
        {
            timer = (float)stream.ReceiveNext();
            monIndex = (int)stream.ReceiveNext();
            bossColl = (float)stream.ReceiveNext();
        }
    }
}
