using UnityEngine;

public class TestSS : MonoBehaviour {

    public Camera cam;
	
	// Update is called once per frame
	void Update () {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Toggles the camera, and the GUI with it.
            cam.enabled = !cam.enabled;
            GameManager.instans.isGuiEnable = cam.enabled;
        }
	}
}
