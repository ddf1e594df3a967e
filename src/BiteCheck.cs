/*
 * Tracks up to three biters on one object. weight is the running total compared against maxWeight,
 * and bitePlayer1–3 hold biter ids, with 0 meaning an empty slot. Callers check CheckWeight and
 * CheckBlank, then call SetBite; UnBite undoes a bite given the same weight and id.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class BiteCheck : MonoBehaviour
{
    public GameObject JawPoint1;
    public GameObject JawPoint2;
    public GameObject JawPoint3;

    public int weight = 0;
    public int bitePlayer1 = 0;
    public int bitePlayer2 = 0;
    public int bitePlayer3 = 0;

    public int maxWeight = 30;

    public bool CheckWeight(int checkWeight)
    {
        // The bite fits while the total after adding stays within the limit: weight 20 plus
        // checkWeight 10 gives 30 - 30 = 0, which returns true.
        if (maxWeight - (weight + checkWeight) >= 0)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public int CheckBlank()
    {
        if (bitePlayer1 == 0) { return 1; }
        else if (bitePlayer2 == 0) { return 2; }
        else if (bitePlayer3 == 0) { return 3; }
        else { return 0; }
    }

    public int SetBite(int _weight, int bitePlayer)
    {
        // The weight is added before a slot is searched, so it is counted even when all slots are
        // full and 0 is returned.
        weight += _weight;

        if (bitePlayer1 == 0)
        {
            bitePlayer1 = bitePlayer;
            return 1;
        }
        else if (bitePlayer2 == 0)
        {
            bitePlayer2 = bitePlayer;
            return 2;
        }
        else if (bitePlayer3 == 0)
        {
            bitePlayer3 = bitePlayer;
            return 3;
        }
        else
        {
            return 0;
        }
    }

    public void UnBite(int _weight, int bitePlayer)
    {
        if (bitePlayer1 == bitePlayer) { bitePlayer1 = 0; }
        else if (bitePlayer2 == bitePlayer) { bitePlayer2 = 0; }
        else if (bitePlayer3 == bitePlayer) { bitePlayer3 = 0; }

        weight -= _weight;
    }
}
