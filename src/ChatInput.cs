using UnityEngine;

public class ChatInput : MonoBehaviour
{
	public UILabel inputLabel;

	public void OnSend()
	{
		Send(false);
	}

	public void OnTeamSend()
	{
		Send(true);
	}

	void Send(bool isTeam)
	{
		if (inputLabel.text == string.Empty)
			return;
		GameManager.instans.isTeamChat = isTeam;
		GameObject sender = DemoRPGMovement.instance.newPlayerObject;
		if (!sender)
			sender = DemoRPGMovement.instance.dieObj;
		sender.SendMessage("OnChat", inputLabel.text);
		inputLabel.text = string.Empty;
	}
}
