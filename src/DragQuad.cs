/*
 * Spins drag_object around its up axis by horizontal mouse movement while the button is held, once
 * OnPress has toggled isMouseDown on. In the lobby, only the quad whose index matches the selected
 * slot reacts.
 */
using UnityEngine;

public class DragQuad : MonoBehaviour 
{
	public bool isLobby = true;

	// for a lobby Manager
	public int index = 0;
	public bool isMouseDown; // default false
	public GameObject drag_object;

	private Vector3 lastMousePosition;

	void Start () 
	{
		
	}
	
	void Update () 
	{
		if(isLobby && LobbyManager.instance.slotIndex != index)
			return;

		if(isMouseDown && Input.GetMouseButton(0)) 
		{
			if(drag_object == null)
				return;

			if(Input.GetMouseButtonDown(0))
			{
				lastMousePosition = Input.mousePosition;
			}
			else
			{
				if(drag_object) 
				{
					// The delta is last minus current, so moving the mouse 10 pixels right rotates
					// the object by -10 degrees.
					drag_object.transform.Rotate(Vector3.up * (lastMousePosition.x - Input.mousePosition.x));
				}
				
				lastMousePosition = Input.mousePosition;
			}
		}
	}

	public void OnPress()
	{
		isMouseDown = !isMouseDown;
	}
}
