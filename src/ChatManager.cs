/*
 * Keeps two six-line chat logs, public and team, each as strings plus matching labels found by
 * name in Awake. New lines go in at index 0 and push older ones down, dropping what was at index
 * 5; team lines are dropped when TagCheck returns "EN" for the sender's animal code.
 */
using UnityEngine;

public class ChatManager : MonoBehaviour {
	
	public static ChatManager instans;
	
	[HideInInspector]
	public UILabel[] chatLabel=new UILabel[6];
	public string[] chatList = new string[6];
	
	[HideInInspector]
	public UILabel[] teamChatLabel=new UILabel[6];
	public string[] teamChatList = new string[6];
	
	void Awake()
	{
		instans=this;
		for(int i=0; i<6; i++)
		{
			chatLabel[i]=GameObject.Find("ChatLabel"+i.ToString()).GetComponent<UILabel>();
			chatLabel[i].text=string.Empty;
			teamChatLabel[i]=GameObject.Find("TeamChatLabel"+i.ToString()).GetComponent<UILabel>();
			teamChatLabel[i].text=string.Empty;
		}
	}
	
	void OnDestroy ()
	{
		instans=null;
	}
	
	public void OnChatCheck(string str,int AnimalCode,bool isTeamChat)
	{
		if(isTeamChat == true)
		{
			InTeamChatStr(str,AnimalCode);
		}
		else
		{
			InChatStr(str);
		}
	}
	
	public void OnSystemChat(string str)
	{
		InChatStr(str);
	}
	
	
	public void InChatStr(string str)
	{
		
		// Shifts from the bottom up so each line is copied before it is overwritten.
		for(int i=5; i>=1; i--)
		{
			
			chatList[i]=chatList[i-1];
			
			chatLabel[i].text=chatLabel[i-1].text;
		}
		
		chatLabel[0].text=str;
		chatList[0]=str;
		
	}

	public void InTeamChatStr(string str,int AnimalCode)
	{
		if(TagManager.instans.TagCheck(AnimalCode) == "EN")
		{
			return;
		}
		for(int i=5; i>=1; i--)
		{
			
			teamChatList[i]=teamChatList[i-1];
			
			teamChatLabel[i].text=teamChatLabel[i-1].text;
		}
		
		teamChatLabel[0].text=str;
		teamChatList[0]=str;
		
	}
}
