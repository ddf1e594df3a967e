/*
 * Keeps a static reference to the live instance; Start calls OffAd, and OnAd returns at once when
 * the IsNoADS preference is true.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;


public class AdManager : MonoBehaviour {
	public static AdManager instance;
	
	void OnDestroy ()
	{
		instance=null;
	}
	void Awake()
	{
		instance=this;
	}


	// Use this for initialization
	void Start ()
	{
			OffAd();
	}

	public void OnAd()
	{
		if(ObscuredPrefs.GetBool("IsNoADS") == true )
		{
			return;
		}
	}
	public void OffAd()
	{
	}
}
