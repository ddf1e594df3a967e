// Stand-in for UnityEngine.Camera: main is the active camera tagged MainCamera; WorldToScreenPoint is a plain projection on the screen's size.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;

        public static Camera main
        {
            get
            {
                foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
                {
                    Camera c = go.GetComponent<Camera>();
                    if (c != null && c.enabled) return c;
                }
                return null;
            }
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = transform.InverseTransformPoint(position);
            float depth = local.z == 0 ? 1e-5f : local.z;
            float f = Screen.height / 2f / Mathf.Sin(fieldOfView * Mathf.Deg2Rad / 2) * Mathf.Cos(fieldOfView * Mathf.Deg2Rad / 2);
            return new Vector3(Screen.width / 2f + local.x / depth * f, Screen.height / 2f + local.y / depth * f, local.z);
        }
    }
}
