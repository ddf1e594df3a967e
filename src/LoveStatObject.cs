/*
 * Loads the active slot's level, animal code and player name at Start, then shares them over
 * Photon: the owner writes the three values and other clients overwrite their copies, reading in
 * the same order they were written.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class LoveStatObject : Photon.MonoBehaviour {

	public ObscuredInt level=0;
	public ObscuredInt code=0;
	public ObscuredString playerName="NoName";
	// Use this for initialization
	void Start ()
	{
		int slot = GameManager.instans.slot;
		level=ObscuredPrefs.GetInt("PlayerLevel"+slot);
		code=ObscuredPrefs.GetInt("AnimalCode"+slot);
		playerName=ObscuredPrefs.GetString("PlayerName"+slot);
	}
	
	
	
	void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
	{
		if (stream.isWriting)
		{
			
			
			stream.SendNext((int)level);
			stream.SendNext((int)code);
			stream.SendNext((string)playerName);

		}
		else
		{

			level=(int)stream.ReceiveNext();
			code=(int)stream.ReceiveNext();
			playerName=(string)stream.ReceiveNext();
			
		}
	}
}
