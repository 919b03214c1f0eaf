// Stand-in for the Unity engine: the perspective Camera (projection between world, viewport and screen; Camera.main). Unity itself is not available here.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;

        private static Camera s_Main;

        // The first enabled camera on an active object tagged "MainCamera"; kept while it stays so.
        public static Camera main
        {
            get
            {
                if (!IsMain(s_Main))
                {
                    s_Main = Engine.SceneObjects.ToList()
                        .Where(go => go && go.activeInHierarchy && go.CompareTag("MainCamera"))
                        .Select(go => go.GetComponent<Camera>())
                        .FirstOrDefault(IsMain);
                }
                return s_Main;
            }
        }

        private static bool IsMain(Camera camera) => camera && camera.gameObject && camera.isActiveAndEnabled && camera.CompareTag("MainCamera");

        private float aspect => (float)Screen.width / Screen.height;

        private float tanHalfFov => (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);

        // x, y from 0 to 1 across the view (bottom-left is 0, 0); z is the depth along the camera's forward.
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float h = local.z * tanHalfFov;
            return new Vector3((local.x / (h * aspect) + 1f) * 0.5f, (local.y / h + 1f) * 0.5f, local.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 viewport = WorldToViewportPoint(position);
            return new Vector3(viewport.x * Screen.width, viewport.y * Screen.height, viewport.z);
        }

        public Vector3 ScreenToViewportPoint(Vector3 position) => new Vector3(position.x / Screen.width, position.y / Screen.height, position.z);

        // From the near plane through the pixel, away from the camera.
        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 viewport = ScreenToViewportPoint(position);
            var local = new Vector3((viewport.x * 2f - 1f) * tanHalfFov * aspect, (viewport.y * 2f - 1f) * tanHalfFov, 1f);
            Vector3 direction = transform.rotation * local;
            return new Ray(transform.position + direction * nearClipPlane, direction.normalized);
        }
    }
}
