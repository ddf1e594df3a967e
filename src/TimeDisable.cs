using UnityEngine;

/// <summary>
/// Hides the object coolTime seconds after it starts, and resets the timer so it counts the full
/// time again on reactivation.
/// </summary>
public class TimeDisable : MonoBehaviour
{

    float timer = 0.0f;
    public float coolTime = 5.0f;
    // Use this for initialization
    void Start()
    {
        timer = coolTime;
    }

    // Update is called once per frame
    void Update()
    {
        timer -= Time.deltaTime;
        if (timer <= 0)
        {
            timer = coolTime;
            gameObject.SetActive(false);
        }
    }
}
