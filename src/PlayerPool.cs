/*
 * Keeps a list of player objects; Add allows duplicates, and Remove drops only the first match.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerPool : MonoBehaviour
{
	public List<GameObject> players;

	public void AddPlayerList(GameObject playerObj)
	{
		players.Add(playerObj);	
	}

	public void DeletePlayerList(GameObject playerObj)
	{
		players.Remove(playerObj);
	}
}
