using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class PointShopManager : MonoBehaviour
{
	public static PointShopManager instance;
	private long[] points = { 20000, 42000, 90400, 189000, 347500, 825000, 1870000 };

	void Awake()
	{
		instance = this;
	}

	void OnDestroy()
	{
		instance = null;
	}

	public void SetPoint(int index)
	{
		int slot = ObscuredPrefs.GetInt("Slot");
		ObscuredPrefs.SetLong("Point" + slot, ObscuredPrefs.GetLong("Point" + slot) + points[index]);
	}
}
