using UnityEngine;

public class LoveManager : MonoBehaviour
{
	public static LoveManager instance;
	public bool isInPlayer;

	void Awake()
	{
		instance = this;
	}

	void OnDestroy()
	{
		instance = null;
	}
}
