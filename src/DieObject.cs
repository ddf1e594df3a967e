/*
 * A networked object relays chat, system chat and experience rewards through Photon RPCs, and can
 * destroy itself over the network. Chat sent from OnChat reaches every client. There the sender's
 * own copy colors the text green and all others color it orange before ChatManager receives it.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class DieObject : Photon.MonoBehaviour
{

    void OnChat(string text)
    {
        text = "TestSystem :[-]" + text;
        photonView.RPC("ChatRpc", PhotonTargets.All, text,(int)TagManager.instans.MyAnimalCode,GameManager.instans.isTeamChat);
    }
    [PunRPC]
    public void ChatRpc(string text,int animalCode,bool isTeamChat)
    {
        if (photonView.isMine)
        {
            text = "[00FF00]" + text;
        }
        else
        {
            text = "[FFA500]" + text;
        }
        ChatManager.instans.OnChatCheck(text,animalCode, isTeamChat);
    }

    [PunRPC]
    public void SystemChatRpc(string text)
    {

        ChatManager.instans.OnSystemChat(text);

    }

    [PunRPC]
    public void OnExpUp(int exp, bool finalAttacker, int animalCode, bool isBossDie=false)
    {
        // Experience is granted only when isBossDie is true, and callers that omit it get the
        // default false.
        if (!isBossDie)
            return;

        ExpMoveManager.instance.OnExp(exp);

        // Adds the same amount to both the exp total and the Point total stored for the current
        // slot.
        ObscuredPrefs.SetLong("exp"+GameManager.instans.slot, ObscuredPrefs.GetLong("exp"+GameManager.instans.slot) + exp);
        ObscuredPrefs.SetLong("Point" + GameManager.instans.slot, ObscuredPrefs.GetLong("Point" + GameManager.instans.slot) + exp);
    }

    public void DestroyDieObject()
    {
        PhotonNetwork.Destroy(this.gameObject);
    }

}
