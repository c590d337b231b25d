// Stand-in for the Unity engine, not the engine: input, screen, camera and raycasts, driven by the host.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode
    {
        Alpha1,
        Alpha2,
        Alpha3,
        Alpha4,
        Alpha5,
        Alpha6,
        B,
        N,
        R
    }

    /// <summary>
    /// A device stand-in: the host presses a key or a mouse button for one frame, moves the mouse and
    /// holds the axes.
    /// </summary>
    public static class Input
    {
        private static readonly HashSet<KeyCode> _keys = new HashSet<KeyCode>();
        private static readonly HashSet<int> _buttons = new HashSet<int>();
        private static readonly Dictionary<string, float> _axes = new Dictionary<string, float>();

        public static Vector3 mousePosition { get; set; }

        public static bool GetKeyDown(KeyCode key) => _keys.Contains(key);

        public static bool GetMouseButtonDown(int button) => _buttons.Contains(button);

        /// <summary>
        /// Any axis name that was never set reads 0 here, whereas Unity throws ArgumentException
        /// for a name missing from its input settings.
        /// </summary>
        public static float GetAxis(string axisName) => _axes.TryGetValue(axisName, out float v) ? v : 0;

        public static void PressKey(KeyCode key) => _keys.Add(key);

        public static void PressMouseButton(int button) => _buttons.Add(button);

        public static void SetAxis(string axisName, float value) => _axes[axisName] = value;

        internal static void EndFrame()
        {
            _keys.Clear();
            _buttons.Clear();
        }

        internal static void Reset()
        {
            EndFrame();
            _axes.Clear();
            mousePosition = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 800 by 600, whereas Unity reports the real window size.
        /// </summary>
        public static int width => 800;
        public static int height => 600;
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
    }

    public struct RaycastHit
    {
        public Transform transform;
    }

    /// <summary>A top-down orthographic view of the x-z plane, centred on the camera's x and z.</summary>
    public sealed class Camera : Behaviour
    {
        public const float PixelsPerUnit = 20;

        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.gameObject.tag == "MainCamera");

        /// <summary>
        /// Maps to the x-z plane at 20 pixels a unit, ignoring the camera's rotation and
        /// projection, which Unity uses.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 point)
        {
            Vector3 p = transform.position;
            return new Ray(
                new Vector3(p.x + (point.x - Screen.width / 2f) / PixelsPerUnit, p.y, p.z + (point.y - Screen.height / 2f) / PixelsPerUnit),
                new Vector3(0, -1, 0));
        }

        public Vector3 WorldToScreenPoint(Vector3 point)
        {
            Vector3 p = transform.position;
            return new Vector3(
                (point.x - p.x) * PixelsPerUnit + Screen.width / 2f, (point.z - p.z) * PixelsPerUnit + Screen.height / 2f, p.y - point.y);
        }
    }

    /// <summary>A sphere around its transform.</summary>
    public class Collider : Component
    {
        public bool enabled = true;
        public float radius = 0.5f;
    }

    public static class Physics
    {
        /// <summary>Hits the nearest enabled collider of an active object within maxDistance.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            float nearest = maxDistance;
            foreach (var collider in Object.FindObjectsOfType<Collider>().Where(c => c.enabled))
            {
                Vector3 toCentre = collider.transform.position - ray.origin;
                float along = Vector3.Dot(toCentre, ray.direction);
                float offSquared = Vector3.Dot(toCentre, toCentre) - along * along;
                float r = collider.radius;
                if (offSquared > r * r)
                {
                    continue;
                }
                float half = (float)Math.Sqrt(r * r - offSquared);
                // A ray starting inside a sphere hits its far side here, whereas Unity's Raycast
                // ignores a collider that contains the ray's origin.
                float distance = along - half >= 0 ? along - half : along + half;
                if (distance >= 0 && distance <= nearest)
                {
                    nearest = distance;
                    hitInfo = new RaycastHit { transform = collider.transform };
                }
            }
            return hitInfo.transform != null;
        }
    }
}
