// Stand-in for NGUI's UIScrollView: ResetPosition moves the view back to where it started; no dragging.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
    Vector3 startPosition;

    void Awake()
    {
        startPosition = transform.localPosition;
    }

    public void ResetPosition()
    {
        transform.localPosition = startPosition;
    }
}
