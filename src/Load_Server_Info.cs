/*
 * Checks a remote XML settings file at startup, then either sends the player on to the tutorial
 * scene or shows an update prompt. Start quits on unsupported platforms, saves the local version
 * and starts the download coroutine. The coroutine copies ad and server flags into ObscuredPrefs
 * and compares the published version for the current platform with the local one. Its last step
 * picks the next scene, so Popup_Update must run before then to keep the player here.
 */
using UnityEngine;
using System;
using System.Collections;

using System.Xml;


using CodeStage.AntiCheat.ObscuredTypes;

public class Load_Server_Info : MonoBehaviour {
	public int server_combine;
	public int unity3d_ads;
	public int admob_institial;
	public int admob_banner;
	
	public float SERVER_VERSION_ANDROID = 1.0f;
	public float SERVER_VERSION_IOS = 1.0f;
	
	public bool end_flag;
 	public bool Popup_Server_flag;
	
	public GameObject openObj;
	
	void Start () {
		// Only Android, iOS and the Windows editor continue; the editor takes the iOS branch below
		// and stores the iOS version.
		if(!(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer ||Application.platform == RuntimePlatform.WindowsEditor))
		{
			Application.Quit(); return;
		}
		if(Application.platform == RuntimePlatform.Android)
		{
						ObscuredPrefs.SetFloat("GameVersion_", SERVER_VERSION_ANDROID);
		}
		else
		{
						ObscuredPrefs.SetFloat("GameVersion_", SERVER_VERSION_IOS);
		}
		Debug.Log("SERVER_VERSION_ANDROID: "+ ObscuredPrefs.GetFloat("SERVER_VERSION_ANDROID"));
		Debug.Log("SERVER_VERSION_IOS: "+ ObscuredPrefs.GetFloat("SERVER_VERSION_IOS"));
		StartLoad();
	}
	
	public void StartLoad(){
		StartCoroutine("StartLoadXML");
	}
	
	IEnumerator StartLoadXML()
	{
		string url = "http://www.prinomex.net/Wild_Animals_Online/Wild_Animals_Online_ServerInfo.xml";
		WWW www = new WWW(url);
		yield return www;
		if(www.error == null)
		{
			XmlDocument serverInfoDoc = new XmlDocument();
			// With no resolver, the parser fetches no external DTDs or entities.
			serverInfoDoc.XmlResolver = null;
			try{
			    serverInfoDoc.LoadXml(www.text.Trim());
			}
			catch(System.Exception e){
				Debug.Log("StartLoadXML Error: "+e);
			}
			
		    XmlNodeList NodeList = serverInfoDoc.GetElementsByTagName("FORCE_ONLINE");
			foreach(XmlNode Node in NodeList)
			{
		        foreach(XmlNode InnerNode in Node.ChildNodes)
		        {
					if(InnerNode.Name == "SERVER_VERSION_ANDROID")
					{
						// InvariantCulture makes "1.1" parse with a dot on any device locale;
						// against a local 1.0 it is greater, so the update prompt opens.
						float server_android =Convert.ToSingle(InnerNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
						Debug.Log("SERVER_VERSION_ANDROID: "+ server_android);
						if(Application.platform == RuntimePlatform.Android && server_android > SERVER_VERSION_ANDROID)
						{
							Popup_Update();
						}
					}
					else if(InnerNode.Name == "SERVER_VERSION_IOS")
					{
						float server_ios =Convert.ToSingle(InnerNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
						Debug.Log("SERVER_VERSION_IOS: "+ server_ios);
						if(Application.platform == RuntimePlatform.IPhonePlayer && server_ios > SERVER_VERSION_IOS)
						{
							Popup_Update();
						}
					}
					else if(InnerNode.Name == "SERVER_COMBINE")
					{
						// Convert.ToInt16 limits these flags to the 16-bit range before they widen
						// back to int.
						server_combine =Convert.ToInt16(InnerNode.InnerText);
						Debug.Log("server_combine: "+ server_combine);
						ObscuredPrefs.SetInt("SERVER_COMBINE", server_combine);
					}
					else if(InnerNode.Name == "UNITY3D_ADS")
					{
						unity3d_ads =Convert.ToInt16(InnerNode.InnerText);
						Debug.Log("UNITY3D_ADS: "+ unity3d_ads);
						ObscuredPrefs.SetInt("UNITY3D_ADS_FLAG", unity3d_ads);
					}
					else if(InnerNode.Name == "ADMOB_INTERTITIAL")
					{
						admob_institial =Convert.ToInt16(InnerNode.InnerText);
						Debug.Log("ADMOB_INTERTITIAL: "+ admob_institial);
						ObscuredPrefs.SetInt("ADMOB_INTERTITIAL_FLAG", admob_institial);
					}
					else if(InnerNode.Name == "ADMOB_BANNER")
					{
						admob_banner =Convert.ToInt16(InnerNode.InnerText);
						Debug.Log("ADMOB_BANNER: "+ admob_banner);
						ObscuredPrefs.SetInt("ADMOB_BANNER_FLAG", admob_banner);
					}
					else if(InnerNode.Name == "SERVER_PERFORMANCE")
					{
						int server_performance =Convert.ToInt16(InnerNode.InnerText);
						Debug.Log("SERVER_PERFORMANCE: "+ server_performance);
						ObscuredPrefs.SetInt("SERVER_PERFORMANCE", server_performance);
					}
		        }
			}
		}
		else
		{
			// A failed download skips every setting and still falls through to the scene load.
			Debug.Log("ERROR: "+www.error);
		}
		
		end_flag = true;
		// Popup_Server_flag, set by Popup_Update, keeps the player on this scene with the prompt
		// open; end_flag marks that the check finished either way.
		if(!Popup_Server_flag)
			Application.LoadLevel("TutorialScene");
	}
	
	void Popup_Update()
	{
		Popup_Server_flag = true;
		// Shows the prompt object and opens the store page in the browser.
		openObj.SetActive(true);
		
		if(Application.platform == RuntimePlatform.Android)
		{
			Application.OpenURL("https://play.google.com/store/apps/details?id=com.lanmeVan.WildAnimalsOnline");
		}else{
			Application.OpenURL("https://play.google.com/store/apps/details?id=com.lanmeVan.WildAnimalsOnline");
		}
	}
	
	public void OnCloseGame()
	{
		Application.Quit();
	}
}
