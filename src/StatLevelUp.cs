/*
 * Replays the level-up object at the given index by sending reset messages, activating it and
 * sending play. An index outside the array throws.
 */
using UnityEngine;

public class StatLevelUp : MonoBehaviour
{
    public GameObject[] levelUpObjs;

    public void OnLevelUp(int index)
    {
        levelUpObjs[index].SendMessage("ResetToBeginning", SendMessageOptions.DontRequireReceiver);
        levelUpObjs[index].SetActive(true);
        levelUpObjs[index].SendMessage("ResetToBeginning", SendMessageOptions.DontRequireReceiver);
        levelUpObjs[index].SendMessage("Play", SendMessageOptions.DontRequireReceiver);
    }
}
