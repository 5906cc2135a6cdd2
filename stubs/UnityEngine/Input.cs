// Stand-in of the Unity engine: Input (what the host sets for a frame), Time, Screen, Camera.
#region __ USINGS __
using System.Collections.Generic;
#endregion // USINGS

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Escape = 27,
    }

    public static class Input
    {
        #region State
        private static Vector3 s_mousePosition;
        private static bool s_mouseHeld;
        private static bool s_mouseDown;
        private static bool s_mouseUp;
        private static readonly HashSet<KeyCode> s_keysDown = new HashSet<KeyCode>();
        private static readonly HashSet<string> s_buttonsDown = new HashSet<string>();
        #endregion

        #region Host API
        /// <summary>Mouse position and button 0 from this frame on; Down/Up for the frame where held changes.</summary>
        public static void SetMouse(Vector3 screenPosition, bool held)
        {
            s_mousePosition = screenPosition;
            if (held != s_mouseHeld)
            {
                if (held)
                {
                    s_mouseDown = true;
                }
                else
                {
                    s_mouseUp = true;
                }
                s_mouseHeld = held;
            }
        }

        /// <summary>The key is down during the next Frame(). Escape also presses the "Cancel" button, as Unity's default input settings do.</summary>
        public static void SetKeyDown(KeyCode key)
        {
            s_keysDown.Add(key);
            if (key == KeyCode.Escape)
            {
                s_buttonsDown.Add("Cancel");
            }
        }

        public static void SetButtonDown(string buttonName)
        {
            s_buttonsDown.Add(buttonName);
        }
        #endregion

        #region Engine API
        public static Vector3 mousePosition
        {
            get { return s_mousePosition; }
        }

        public static bool GetMouseButton(int button)
        {
            // Only button 0 can ever be held in this stub; Unity also reports the right (1) and
            // middle (2) buttons.
            return button == 0 && s_mouseHeld;
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && s_mouseDown;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && s_mouseUp;
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return s_keysDown.Contains(key);
        }

        public static bool GetButtonDown(string buttonName)
        {
            return s_buttonsDown.Contains(buttonName);
        }
        #endregion

        internal static void EndFrame()
        {
            s_mouseDown = false;
            s_mouseUp = false;
            s_keysDown.Clear();
            s_buttonsDown.Clear();
        }

        internal static void ResetState()
        {
            EndFrame();
            s_mouseHeld = false;
            s_mousePosition = Vector3.zero;
        }
    }

    public static class Time
    {
        public static float time
        {
            get { return (float)Player.s_time; }
        }

        public static float deltaTime
        {
            get { return Player.FrameTime; }
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 720 by 1280 pixels in this stub; Unity reports the size of the actual window or
        /// device screen.
        /// </summary>
        public static int width
        {
            get { return 720; }
        }

        public static int height
        {
            get { return 1280; }
        }
    }

    /// <summary>An orthographic camera over the 720x1280 screen, looking along +z.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;

        public int pixelWidth
        {
            get { return Screen.width; }
        }

        public int pixelHeight
        {
            get { return Screen.height; }
        }

        /// <summary>The enabled Camera on an active object tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Player.AllObjects())
                {
                    if (go.CompareTag("MainCamera") && go.activeInHierarchy)
                    {
                        Camera cam = go.GetComponent<Camera>();
                        if (!(cam is null) && cam.enabled)
                        {
                            return cam;
                        }
                    }
                }
                return null;
            }
        }

        private float UnitsPerPixel
        {
            get { return 2f * orthographicSize / pixelHeight; }
        }

        /// <summary>
        /// The camera's rotation is ignored here and the projection is always orthographic; Unity's
        /// ScreenToWorldPoint uses both the rotation and the camera's projection mode.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 cam = transform.position;
            return new Vector3(
                cam.x + (p.x - pixelWidth * 0.5f) * UnitsPerPixel,
                cam.y + (p.y - pixelHeight * 0.5f) * UnitsPerPixel,
                cam.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 cam = transform.position;
            return new Vector3(
                (p.x - cam.x) / UnitsPerPixel + pixelWidth * 0.5f,
                (p.y - cam.y) / UnitsPerPixel + pixelHeight * 0.5f,
                p.z - cam.z);
        }
    }
}
