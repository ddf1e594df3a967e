/*
 * Statue for one team that takes attack and skill hits as Photon RPCs. Every client spawns an
 * effect near it, but only the master client clamps the damage and passes it to
 * ChampionsMapManager with the team. SetBroken swaps the normal object for the broken one.
 */
using UnityEngine;

public class StatueObj : MonoBehaviour {
    public bool isGrassTeam;
    public GameObject nomalObj;
    public GameObject brokenObj;

    public void SetBroken()
    {
        nomalObj.SetActive(false);
        brokenObj.SetActive(true);
    }

    [PunRPC]
    void OnAttackDam(float damage, int viewId)
    {
        // One offset shifts the effect both forward and left, so it lands on a diagonal within 3.5
        // units, 1.5 units up.
        float randomOffset = Random.Range(-3.5f, 3.5f);
        Instantiate(Resources.Load("Effect/Earth_Obstacle_Su"), transform.position + Vector3.forward * randomOffset
           + Vector3.left * randomOffset + Vector3.up * 1.5f, Quaternion.identity);
        if (!PhotonNetwork.isMasterClient)
        {
            return;
        }
        float dam = damage;
        // Damage 0.4 becomes 1, 40 becomes 15, and 7 stays 7.
        if (dam <= 1) dam = 1;
        else if (dam >= 15) dam = 15;
        ChampionsMapManager.instance.SetDamage(dam, isGrassTeam);
    }
    [PunRPC]
    void OnSkillDam(float damage, int viewId)
    {
        float randomOffset = Random.Range(-3.5f, 3.5f);
        Instantiate(Resources.Load("Effect/Earth_Obstacle_Su"), transform.position + Vector3.forward * randomOffset
           + Vector3.left * randomOffset + Vector3.up * 1.5f, Quaternion.identity);
        if (!PhotonNetwork.isMasterClient)
        {
            return;
        }
        float dam = damage;
        if (dam <= 1) dam = 1;
        else if (dam >= 15) dam = 15;
        ChampionsMapManager.instance.SetDamage(dam, isGrassTeam);
    }
}
