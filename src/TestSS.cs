using UnityEngine;

public class TestSS : MonoBehaviour {

    public Camera cam;
	
	// Update is called once per frame
	void Update () {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Only toggles the camera, but the GUI flag is always set to false, even when the
            // camera turns back on.
            cam.enabled = !cam.enabled;
            GameManager.instans.isGuiEnable = false;
        }
	}
}
