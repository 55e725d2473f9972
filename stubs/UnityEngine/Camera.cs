// Stand-in for UnityEngine's Camera and Screen: a perspective camera on a 1920x1080 screen.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Looks along transform.forward; fieldOfView is vertical, in degrees.
    /// </summary>
    public class Camera : Behaviour
    {
        public float fieldOfView = 60;

        /// <summary>
        /// The first enabled camera tagged MainCamera on an active object.
        /// </summary>
        public static Camera main
        {
            get
            {
                foreach (Camera c in FindObjectsOfType<Camera>())
                {
                    if (c.enabled && c.CompareTag("MainCamera"))
                    {
                        return c;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Pixels from the screen centre to the image plane.
        /// </summary>
        private float Focal => Screen.height * 0.5f / MathF.Tan(fieldOfView * MathF.PI / 360);

        /// <summary>
        /// Pixels from the bottom-left; z is the depth along forward.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Transform t = transform;
            Vector3 d = position - t.position;
            float z = Vector3.Dot(d, t.forward), f = Focal / z;
            return new Vector3(Screen.width * 0.5f + Vector3.Dot(d, t.right) * f, Screen.height * 0.5f + Vector3.Dot(d, t.up) * f, z);
        }

        public Ray ScreenPointToRay(Vector3 pos)
        {
            Transform t = transform;
            return new Ray(t.position, t.forward * Focal + t.right * (pos.x - Screen.width * 0.5f) + t.up * (pos.y - Screen.height * 0.5f));
        }
    }

    public static class Screen
    {
        public static int width => 1920;
        public static int height => 1080;
    }
}
