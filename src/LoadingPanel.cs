using UnityEngine;

public class LoadingPanel : MonoBehaviour 
{
	public GameObject loadingObj;
	public UISprite sprite;

	public void Awake()
	{
		loadingObj.SetActive(true);
		int r = UnityEngine.Random.Range(0, 2);
		if(r == 0)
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
