/*
 * Shows a level-up popup with the new level, restarts any tweens on it, and hides it 2.5 s later.
 */
using UnityEngine;
using System.Collections;

public class PlayerLevelUp : MonoBehaviour
{
	public UILabel levelLabel;
	public GameObject obj;
	TweenScale ts = null;

	void Start ()
	{
	}

	public void OnLevelUp(int level)
	{
		obj.SetActive(true);

		levelLabel.text = level.ToString();
		
		// With DontRequireReceiver, objects lacking these methods are silently skipped.
		obj.SendMessage("ResetToBeginning",SendMessageOptions.DontRequireReceiver);
		obj.SendMessage("Play",SendMessageOptions.DontRequireReceiver);
		
		levelLabel.gameObject.SendMessage("ResetToBeginning",SendMessageOptions.DontRequireReceiver);
		levelLabel.gameObject.SendMessage("Play",SendMessageOptions.DontRequireReceiver);

		// Restarting the coroutine means a second level-up within 2.5 s extends the display
		// instead of hiding it early.
		StopAllCoroutines();
		StartCoroutine(LevelUp());
	}

	IEnumerator LevelUp()
	{
		yield return new WaitForSeconds(2.5f);
		obj.SetActive(false);
	}


}
