/*
 * Turns an object about its own up axis while the left button drags inside a central screen
 * region, acting only when index equals the lobby's selected slot.
 */
using UnityEngine;

public class Drag_GameObject : MonoBehaviour {
	public int index;
	public GameObject drag_object;
	Vector3 lastMousePosition;
	float wMax;
	float wMin;
	float hMax;
	float hMin;
	
	public string search_target = "Player";
	/// <summary>
	/// The region comes from integer division: at 1920x1080 it spans x 640 to 1280 and y 270 to
	/// 810.
	/// </summary>
	void Awake () {
		wMin =  Screen.width/3;
		wMax =  Screen.width-wMin;
		hMin = Screen.height / 4;
		hMax = Screen.height - hMin;
	}
	
	void Start () {
	
	}
	
	void Update () {
		if(index != LobbyManager.instance.slotIndex)
		{
			return;
		}
		
		if(Input.GetMouseButton(0))
		{
			if(Input.mousePosition.y < hMin || Input.mousePosition.y > hMax || (Input.mousePosition.x < wMin || Input.mousePosition.x > wMax))
			{
				return;
			}
			
			if(drag_object == null)
			{
				return;
			}
			
			if(Input.GetMouseButtonDown(0))
			{
				lastMousePosition = Input.mousePosition;
			}
			else	// drag
			{
				if(drag_object)
				{
					// Dragging 10 pixels left gives 10 and turns the object 10 degrees about its
					// local up axis.
					drag_object.transform.Rotate( Vector3.up * (lastMousePosition.x - Input.mousePosition.x));
				}
				lastMousePosition = Input.mousePosition;
			}
		}
		
	}
	
	void Search_Player()
	{
		if(drag_object != null)
		return;
	
		drag_object = GameObject.FindWithTag(search_target);
	}
	
}
