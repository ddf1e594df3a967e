/*
 * Loops the sprite fill from empty to full every two seconds.
 */
using UnityEngine;

public class LoadingFakeGauge : MonoBehaviour 
{
	public UISprite sprite;
	float gaugeFill = 0;

	void Update () 
	{
		gaugeFill += Time.deltaTime / 2;
		if(gaugeFill >= 1)
			gaugeFill = 0;

		sprite.fillAmount = gaugeFill;
	}
}
