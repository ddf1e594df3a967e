// Stand-in for the game's NGUI joystick: the stick's radius and its current offset, both set by the host.
using UnityEngine;

public class UIJoystick : MonoBehaviour
{
    public float radius = 100f;
    public Vector2 position;
}
