/*
 * Holds the local player's animal code and classifies another player's code as teammate ("TE") or
 * enemy ("EN") under the current map rule. TagCheck dispatches on mapState to one of five fixed
 * rules and falls back to "Player" for any other state. Awake loads the code from the saved slot
 * unless isTest is set, and it marks codes of 50 or more as zombie players.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class TagManager : MonoBehaviour
{
    public static TagManager instans;

    public ObscuredInt MyAnimalCode = 0;

    ObscuredInt mapNum = 0;

    public ObscuredBool isZombiePlayer = false;

    public MapState mapState;
    public bool isTest = true;
    void Awake()
    {
        instans = this;
        // With isTest true, the serialized MyAnimalCode value is used instead of the save.
        if (isTest == false)
        {
            // The key combines "AnimalCode" with the stored Slot, matching what the lobby writes
            // before loading the game, for example AnimalCode6.
            MyAnimalCode = ObscuredPrefs.GetInt("AnimalCode" + ObscuredPrefs.GetInt("Slot"));
        }
            if (MyAnimalCode >= 50)
            {
                isZombiePlayer = true;
            }
        
    }
    void OnDestroy()
    {
        // Cleared so other code does not keep a reference to a destroyed manager.
        instans = null;
    }
    public string TagCheck(int codeNum)
    {
        if (mapState == MapState.Set)
        {
            return TagCheckStyle1(codeNum);

        }
        else if (mapState == MapState.Eater)
        {
            return TagCheckStyle2(codeNum);
        }
        else if (mapState == MapState.ZombieExc)
        {
            return TagCheckStyle3(codeNum);
        }
        else if (mapState == MapState.AllTeam)
        {
            return TagCheckStyle4(codeNum);
        }
        else if (mapState == MapState.AllEnemy)
        {
            return TagCheckStyle5(codeNum);
        }
        //defalt
        return "Player";
    }



    public string TagCheckStyle1(int codeNum)
    {
        string res;

        
        
        // Codes of 99 and above all count as one team, and below that only an identical code is a
        // teammate. With own 100 and other 99 the result is TE. With own 5 and other 6 it is EN.
        if (codeNum >= 99 && MyAnimalCode >= 99)
        {
            res = "TE";
        }
        else if (MyAnimalCode == codeNum)
        {
            

            res = "TE";
        }
        else
        {
            
            res = "EN";

        }

        return res;

    }

    public string TagCheckStyle2(int codeNum)
    {
        string res;
        // Codes up to 12 form one side and codes above 12 the other. With own 12 and other 13 the
        // result is EN.
        if (MyAnimalCode <= 12)
        {
            if (codeNum <= 12)
            {
                res = "TE";
            }
            else
            {
                res = "EN";
            }
        }
        else
        {
            if (codeNum > 12)
            {
                res = "TE";
            }
            else
            {
                res = "EN";
            }
        }

        return res;
    }
    public string TagCheckStyle3(int codeNum)
    {
        string res;
        //ZombibeTeam
        if ((MyAnimalCode < 99 && codeNum < 99) ||
            (MyAnimalCode >= 99 && codeNum >= 99))
        {
            res = "TE";
        }
        //Not ZombibeTeam
        else
        {
            res = "EN";

        }

        return res;
    }
    public string TagCheckStyle4(int codeNum)
    {
        //defalt
        return "TE";
    }

    public string TagCheckStyle5(int codeNum)
    {
        //defalt
        return "EN";
    }
}
