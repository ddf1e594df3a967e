/*
 * Runs a two-team kill race in which the first team to reach maxKill wins. Each client sorts
 * itself into team A or B from its own animal code. OnKillUp credits kills and, once a team
 * reaches the limit, broadcasts WinTeam. The counts are streamed to the other clients, which
 * redraw the score labels. WinTeam pays experience and points into the current save slot based on
 * kills since this client's first sync. Winners also get a win counter and an automatic scene
 * change. While isNoStat is set, a coroutine keeps sending SetNoStat to the local player object.
 */
using UnityEngine;
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections.Generic;

public class SpecialMapManager : Photon.MonoBehaviour
{
    public UILabel scoreLabel_L;
    public UILabel scoreLabel_R;

    public ObscuredInt teamKillCount_A = 0;
    public ObscuredInt teamKillCount_B = 0;

    /// <summary>
    /// Kill count that ends the match, used both to detect a win and as the base for the winner's
    /// reward.
    /// </summary>
    ObscuredInt maxKill = 15;

    public bool isZombieMap;
    public bool isStart;

    public bool isGameEnd;

    public bool isATeam;

    public static SpecialMapManager instance;

    /// <summary>
    /// This client's own team count at its first serialization, so rewards count only kills made
    /// after it joined.
    /// </summary>
    ObscuredInt recordedKillCount = 0;

    public GameObject[] walls;

    void Awake()
    {
        instance = this;
    }

    bool isKillCountRecorded;

    void Start()
    {
        // Zombie maps split the teams at code 90, so codes 99 and 100 fall on team B. Other maps
        // split at 20.
        if (isZombieMap)
        {
            if (TagManager.instans.MyAnimalCode < 90)
            {
                isATeam = true;
            }
            else
            {
                isATeam = false;
            }
        }
        else
        {
            if (TagManager.instans.MyAnimalCode < 20)
            {
                isATeam = true;
            }
            else
            {
                isATeam = false;
            }
        }

        OnSetLabel();

        if(isNoStat)
            StartCoroutine(NoStatPlayer());
    }
    public bool isNoStat = true;
    IEnumerator NoStatPlayer()
    {
        while (true)
        {
            // Polls every half second for as long as the object lives. Any exception, such as a
            // null DemoRPGMovement.instance, is swallowed and the next tick retries.
            yield return new WaitForSeconds(0.5f);

            try
            {
                if (DemoRPGMovement.instance.newPlayerObject)
                    DemoRPGMovement.instance.newPlayerObject.
                        SendMessage("SetNoStat", SendMessageOptions.DontRequireReceiver);
            }
            catch
            {
            }
        }
    }


    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        if (stream.isWriting)
        {
            stream.SendNext((int)teamKillCount_A);
            stream.SendNext((int)teamKillCount_B);
			
            // The baseline is taken once, from whichever side of the stream this client is on.
            if (isKillCountRecorded == false)
            {

                if (isATeam == true)
                {
                    recordedKillCount = teamKillCount_A;
                }
                else
                {
                    recordedKillCount = teamKillCount_B;
                }

                isKillCountRecorded = true;
            }
        }
        else
        {
            teamKillCount_A = (int)stream.ReceiveNext();
            teamKillCount_B = (int)stream.ReceiveNext();
            if (isKillCountRecorded == false)
            {
                if (isATeam == true)
                {
                    recordedKillCount = teamKillCount_A;
                }
                else
                {
                    recordedKillCount = teamKillCount_B;
                }

                isKillCountRecorded = true;
            }

            OnSetLabel();
        }
    }

    public void OnSetLabel()
    {
        // The left label always shows this client's own team, tinted red by the NGUI color tag.
        if (isATeam)
        {
            scoreLabel_L.text = "[ff0000]" + teamKillCount_A;
            scoreLabel_R.text = teamKillCount_B.ToString();
        }
        else
        {
            scoreLabel_L.text = "[ff0000]" + teamKillCount_B;
            scoreLabel_R.text = teamKillCount_A.ToString();
        }
    }

    [PunRPC]
    public void OnKillUp(int animalCode)
    {
        if(isGameEnd)
        {
            return;
        }
        #region zombibattle
        if (isZombieMap)
        {
            // The point goes to the side opposite the given code. On a zombie map, code 5 (<90)
            // adds to B. On other maps, code 25 (>=20) adds to A.
            if (animalCode < 90)
            {
                teamKillCount_B++;
            }
            else
            {
                teamKillCount_A++;
            }
        }
        #endregion
        else
        {
            if (animalCode < 20)
            {
                teamKillCount_B++;
            }
            else
            {
                teamKillCount_A++;
            }
        }
        OnSetLabel();

        // Team A is checked first. Setting isGameEnd makes later OnKillUp calls return at once.
        if (maxKill <= teamKillCount_A)
        {
            photonView.RPC("WinTeam", PhotonTargets.All, true);
            PhotonNetwork.room.visible = false;
            isGameEnd = true;
        }
        else if (maxKill <= teamKillCount_B)
        {
            photonView.RPC("WinTeam", PhotonTargets.All, false);
            PhotonNetwork.room.visible = false;
            isGameEnd = true;
        }
    }

    [PunRPC]
    void WinTeam(bool _isATeam)
    {
        // Also set here, so clients that only receive the RPC stop counting too.
        isGameEnd = true;

        for (int i = 0; i < walls.Length; i++)
        {
            walls[i].SetActive(true);
        }

        if (isATeam == _isATeam)
        {
            // The winner's reward is 50 per kill still missing from maxKill at this client's first
            // sync, never below 150. A baseline of 0 gives 750, and a baseline of 13 gives 100,
            // raised to 150.
            int expCount = (maxKill - recordedKillCount) * 50;

            if (expCount <= 150)
            {
                expCount = 150;
            }

            ObscuredPrefs.SetLong("exp" + GameManager.instans.slot, ObscuredPrefs.GetLong("exp" + GameManager.instans.slot) + expCount);
            ObscuredPrefs.SetLong("Point" + GameManager.instans.slot, ObscuredPrefs.GetLong("Point" + GameManager.instans.slot) + expCount);
            ExpMoveManager.instance.OnExp(expCount);

            if (isZombieMap)
            {
                // The win counter is chosen by map type and stored per save slot.
                int winCount = ObscuredPrefs.GetInt("ZombieBattleWin" + GameManager.instans.slot) + 1;
                ObscuredPrefs.SetInt("ZombieBattleWin" + GameManager.instans.slot, winCount);
            }
            else
            {
                int winCount = ObscuredPrefs.GetInt("GroupBattleWin" + GameManager.instans.slot) + 1;
                ObscuredPrefs.SetInt("GroupBattleWin" + GameManager.instans.slot, winCount);
            }

            GameObject.Find("VictoryPopup").SendMessage("OpenSprite", SendMessageOptions.DontRequireReceiver);

            // Only winners get the delayed scene change. Losers just see the lose popup.
            StartCoroutine(DelayEnd());
        }
        else
        {
            int expCount;
            if (isATeam)
            {
                // The loser's reward is 20 per team kill since the baseline, never below 100. A
                // team count of 8 with a baseline of 2 gives 120.
                expCount = (teamKillCount_A - recordedKillCount) * 20;
            }
            else
            {
                expCount = (teamKillCount_B - recordedKillCount) * 20;
            }

            if (expCount <= 100)
            {
                expCount = 100;
            }

            ObscuredPrefs.SetLong("exp" + GameManager.instans.slot, ObscuredPrefs.GetLong("exp" + GameManager.instans.slot) + expCount);
            ObscuredPrefs.SetLong("Point" + GameManager.instans.slot, ObscuredPrefs.GetLong("Point" + GameManager.instans.slot) + expCount);
            ExpMoveManager.instance.OnExp(expCount);

            GameObject.Find("VictoryPopup").SendMessage("OpenLoseSprite", SendMessageOptions.DontRequireReceiver); 
        }
    }

    IEnumerator DelayEnd()
    {
        yield return new WaitForSeconds(6);
        // Runs six seconds after the win so the victory popup stays visible first.
        GameObject.Find("Change_Popup").SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
    }

}
