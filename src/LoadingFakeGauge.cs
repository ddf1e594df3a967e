using UnityEngine;

public class LoadingFakeGauge : MonoBehaviour 
{
	public UISprite sprite;
	float g = 0;

	void Update () 
	{
		g += Time.deltaTime / 2;
		if(g >= 1)
			g = 0;

		sprite.fillAmount = g;
	}
}
