/*
 * Initializes Unity Ads with a per-platform game ID. Once an ad is ready, it checks the last saved
 * time and shows one ad if at least three days have passed. The check happens once per run,
 * because isOn is set after the first ready frame whether or not an ad was shown.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using CodeStage.AntiCheat.ObscuredTypes;

public class UnityAdsManager : MonoBehaviour
{
    public static UnityAdsManager instance;

    string lastTime;
    System.DateTime lastDateTime;



    void Awake()
    {
        instance = this;
        if (Application.platform == RuntimePlatform.Android)
        {
            Advertisement.Initialize("YOUR_ANDROID_GAME_ID");
        }
        else
        {
            Advertisement.Initialize("YOUR_IOS_GAME_ID");
        }
    }

    void OnDestroy()
    {
        instance = null;
    }

	void Start ()
    {
	
	}
    bool isOn;
	void Update ()
    {
        if (isOn == false)
        {
            if (Advertisement.IsReady())
            {
                string lastTimes = ObscuredPrefs.GetString("SaveLastTime");

                // With no saved time, nothing is shown, but isOn still ends further checks.
                if (lastTimes != string.Empty)
                {
                    lastTime = lastTimes;

                    lastDateTime = System.DateTime.Parse(lastTime);

                    // A tick is 100 ns, so dividing by 10,000,000 gives seconds.
                    double betweenTime = (System.DateTime.Now.Ticks - lastDateTime.Ticks) / 10000000.0f;

                    // 60*60*24*3 = 259200 seconds, which is three days.
                    if (betweenTime >= (60 * 60 * 24 * 3))
                    {
                        Advertisement.Show();
                    }

                    Debug.Log(betweenTime);

                }
                isOn = true;
            }
        }
    }
}
