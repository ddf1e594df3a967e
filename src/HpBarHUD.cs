/*
 * Draws a health bar under this object's screen position on each OnGUI pass. It is shown only
 * while the GUI is enabled, the object is not behind the camera, and the object is within
 * DistanceShow of the player (or AlwayShow is set). The player target is looked up again whenever
 * it is missing.
 */
using UnityEngine;
 
public class HpBarHUD : MonoBehaviour 
{
	public Texture2D Bar_hp;
	public float DistanceShow = 10;
	public Transform target;

	public float bar_Length = 40;

	public bool onOff_Flag = true;
	public float cHp;
	public float mHp;
	public bool AlwayShow = false;

	void Start () 
	{
		Search_Player();

	}

	void OnGUI()
	{
		if(target == null)
		{
			Search_Player();
		}

		onOff_Flag = GameManager.instans.isGuiEnable;

		if (target == null || !onOff_Flag)
			return;

		Vector3 screenpos = Camera.main.WorldToScreenPoint(gameObject.transform.position);

		Vector3 toCamera = (Camera.main.transform.position - transform.position).normalized;
		float dot = Vector3.Dot(toCamera, Camera.main.transform.forward);

		// toCamera points from the object to the camera, so the dot product is near -1 straight
		// ahead and near 1 behind; the 0.6 cutoff drops objects behind or nearly behind the
		// camera.
		if (dot < 0.6f)
		{
			Vector3 distance = transform.position - target.position;
			if((AlwayShow) || (distance.magnitude <= DistanceShow))
			{
				GUI.BeginGroup(new Rect(screenpos.x - 21, Screen.height- screenpos.y + 20, bar_Length + 2, 28));

				// The width is 40 times the health fraction, for example cHp 25 of mHp 100 gives
				// 10 pixels; bar_Length only sizes the group.
				GUI.DrawTexture(new Rect(0, 0, 40.0f / mHp * cHp, 5), Bar_hp);

				GUI.EndGroup();
			}
		}
	}

	void CharacterHUD_SetOnOff(bool flag)
	{
		onOff_Flag = flag;
	}

	void Search_Player()
	{
		// 주인공 RPG 스크립트를 갖는 주인공 스크립트를 검색해서 타켓에 지정
		GameObject findPlayer = null;

		// 게스트
		if(DemoRPGMovement.instance.newPlayerObject)
		{
			findPlayer = DemoRPGMovement.instance.newPlayerObject;
		}

		// 타켓을 신규로 지정
		if(findPlayer)
		{
			target = findPlayer.GetComponent<Transform>();
		}
	}
}
