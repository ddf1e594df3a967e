// Stand-in for NGUI's UIDragScrollView: names the scroll view a drag would move; no dragging.
using UnityEngine;

public class UIDragScrollView : MonoBehaviour
{
    public UIScrollView scrollView;
}
