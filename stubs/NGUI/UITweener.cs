// Stand-in for NGUI's UITweener: runs a tween from 0 to 1 over duration seconds while enabled.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f;
    public float tweenFactor;

    public void Play()
    {
        enabled = true;
    }

    public void ResetToBeginning()
    {
        tweenFactor = 0f;
        Sample(0f);
    }

    void Update()
    {
        tweenFactor = duration > 0f ? Mathf.Min(1f, tweenFactor + Time.deltaTime / duration) : 1f;
        Sample(tweenFactor);
        if (tweenFactor >= 1f) enabled = false;
    }

    protected abstract void Sample(float factor);
}
