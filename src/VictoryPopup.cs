using UnityEngine;

public class VictoryPopup : MonoBehaviour
{
	public GameObject winSprite;
	public GameObject loseSprite;

	void OpenSprite()
	{
		winSprite.SetActive(true);
	}

	void OpenLoseSprite()
	{
		loseSprite.SetActive(true);
	}
}
