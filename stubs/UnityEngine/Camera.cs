// Stand-in for the Unity engine (UnityEngine): Camera, perspective projection at the Screen size; no renderer.
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f, nearClipPlane = 0.3f;
        public int cullingMask { get; set; } = -1;
        public RenderTexture targetTexture { get; set; }

        /// <summary>The first enabled camera in the scene whose object is tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                foreach (var g in EngineHost.objects)
                    if (g.tag == "MainCamera" && g.activeInHierarchy && EngineHost.InScene(g))
                        foreach (var c in g.comps) if (c is Camera cam && cam.enabledField) return cam;
                return null;
            }
        }

        public void Render() { }   // nothing is drawn

        float TanHalf => (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
        static float Aspect => (float)Screen.width / Screen.height;

        /// <summary>
        /// The projection always uses the Screen size and a perspective fieldOfView, even with a
        /// targetTexture set, unlike Unity, which maps to the target texture's pixels.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 d = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float h = d.z * TanHalf;
            return new Vector3((d.x / (h * Aspect) + 1) / 2 * Screen.width, (d.y / h + 1) / 2 * Screen.height, d.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float h = position.z * TanHalf;
            var d = new Vector3((position.x / Screen.width * 2 - 1) * h * Aspect, (position.y / Screen.height * 2 - 1) * h, position.z);
            return transform.position + transform.rotation * d;
        }

        public Ray ScreenPointToRay(Vector3 pos)
        {
            Vector3 near = ScreenToWorldPoint(new Vector3(pos.x, pos.y, nearClipPlane));
            return new Ray(near, near - transform.position);
        }
    }
}
