/*
 * Shows the loading object, appends "2" to the sprite name half the time, and turns ads off on
 * Start.
 */
using UnityEngine;

public class LoadingPanel : MonoBehaviour 
{
	public GameObject loadingObj;
	public UISprite sprite;

	public void Awake()
	{
		loadingObj.SetActive(true);
		if(UnityEngine.Random.Range(0, 2) == 0)
		{
			sprite.spriteName += "2";
		}
	}

	public void Start()
	{
		AdManager.instance.OffAd();

	}

	public void OffPanel()
	{
		loadingObj.SetActive(false);
	}
}
