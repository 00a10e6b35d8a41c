// Stand-in for UnityEngine's Time, Input, Screen, Application, Debug and Camera, with the setters a host drives them by.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// Static state that a host steps frame by frame: Advance adds the step times timeScale to game
    /// time, and realtimeSinceStartup takes the raw step. Input.BeginFrame turns the presses and
    /// releases made since the last frame into down and up sets, and EndFrame clears those sets, so
    /// a press reads as down only between the two calls. Camera maps points using Screen's size.
    /// </summary>
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float timeScale = 1f;
        public static float timeSinceLevelLoad { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
        public static float fixedDeltaTime = 0.02f;

        internal static void Advance(float dt)
        {
            deltaTime = dt * timeScale;
            time += deltaTime;
            timeSinceLevelLoad += deltaTime;
            realtimeSinceStartup += dt;
        }

        internal static void Reset()
        {
            time = deltaTime = timeSinceLevelLoad = realtimeSinceStartup = 0;
            timeScale = 1f;
        }
    }

    public enum KeyCode { None, A, B, C, D, E, Escape, Space, Return, UpArrow, DownArrow, LeftArrow, RightArrow, Mouse0 }

    /// <summary>Keys and buttons that the host presses and releases; down and up last one frame.</summary>
    public static class Input
    {
        static readonly HashSet<string> held = new HashSet<string>(), down = new HashSet<string>(), up = new HashSet<string>();
        static readonly HashSet<string> pressed = new HashSet<string>(), released = new HashSet<string>();
        public static Vector3 mousePosition;
        public static Vector3 acceleration;

        public static void PressKey(KeyCode key) { PressButton("key:" + key); }
        public static void ReleaseKey(KeyCode key) { ReleaseButton("key:" + key); }
        public static void PressButton(string name) { held.Add(name); pressed.Add(name); }
        public static void ReleaseButton(string name) { held.Remove(name); released.Add(name); }

        public static bool GetKey(KeyCode key) { return held.Contains("key:" + key); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains("key:" + key); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains("key:" + key); }
        public static bool GetButton(string name) { return held.Contains(name); }
        public static bool GetButtonDown(string name) { return down.Contains(name); }
        public static bool GetButtonUp(string name) { return up.Contains(name); }

        internal static void BeginFrame()
        {
            down.UnionWith(pressed);
            up.UnionWith(released);
            pressed.Clear();
            released.Clear();
        }

        internal static void EndFrame() { down.Clear(); up.Clear(); }

        internal static void Reset()
        {
            held.Clear(); down.Clear(); up.Clear(); pressed.Clear(); released.Clear();
            mousePosition = acceleration = Vector3.zero;
        }
    }

    public static class Screen
    {
        public static int width = 1920;
        public static int height = 1080;
    }

    public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer }

    public static class Application
    {
        static string dataPath;

        /// <summary>
        /// Always Android and never the editor here, whatever machine it runs on, unlike Unity,
        /// which reports the real platform.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static bool isEditor { get { return false; } }
        public static int targetFrameRate = -1;
        /// <summary>Set once the game has asked to quit; the host ends its loop then.</summary>
        public static bool quitRequested { get; private set; }
        /// <summary>Every address the game opened, in order.</summary>
        public static readonly List<string> openedURLs = new List<string>();

        /// <summary>Where PlayerPrefs and screenshots are kept; a host or test may point it at a folder of its own.</summary>
        public static string persistentDataPath
        {
            get { return dataPath ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "claw-crane"); }
            set { dataPath = value; PlayerPrefs.Reload(); }
        }

        /// <summary>
        /// Only records and logs the address here, unlike Unity, which hands it to the system to
        /// open.
        /// </summary>
        public static void OpenURL(string url)
        {
            openedURLs.Add(url);
            Debug.Log("OpenURL " + url);
        }

        /// <summary>Sends OnApplicationQuit to every live script, writes PlayerPrefs and marks the player as quitting.</summary>
        public static void Quit()
        {
            if (quitRequested) return;
            quitRequested = true;
            Player.SendToAll("OnApplicationQuit");
            PlayerPrefs.Save();
        }

        internal static void Reset()
        {
            quitRequested = false;
            openedURLs.Clear();
            targetFrameRate = -1;
        }
    }

    public static class Debug
    {
        /// <summary>Set false to keep the log quiet.</summary>
        public static bool echo = true;
        public static void Log(object message) { if (echo) Console.WriteLine(message); }
        public static void LogException(Exception e) { Console.Error.WriteLine(e); }
    }

    public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

    /// <summary>An orthographic camera; it draws nothing, it only maps points between screen, viewport and world.</summary>
    public sealed class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public Rect rect = new Rect(0, 0, 1, 1);
        public float depth;
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
        public Color backgroundColor;
        public int cullingMask = -1;

        public static Camera main
        {
            get
            {
                foreach (GameObject go in Player.AllObjects())
                    if (go.Live && go.tag == "MainCamera")
                    {
                        Camera camera = go.GetComponent<Camera>();
                        if (camera != null && camera.enabled) return camera;
                    }
                return null;
            }
        }

        public float aspect { get { return (float)Screen.width / Screen.height; } }

        /// <summary>
        /// Ignores the camera's rotation and rect here, unlike Unity; aspect comes from the whole
        /// screen. Example: size 5 at 1920x1080 gives aspect 1.778, and viewport x 1 maps to 8.89
        /// right of the camera.
        /// </summary>
        public Vector3 ViewportToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - 0.5f) * 2f * orthographicSize * aspect, c.y + (p.y - 0.5f) * 2f * orthographicSize, c.z + p.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            return ViewportToWorldPoint(new Vector3(p.x / Screen.width, p.y / Screen.height, p.z));
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(((p.x - c.x) / (2f * orthographicSize * aspect) + 0.5f) * Screen.width,
                ((p.y - c.y) / (2f * orthographicSize) + 0.5f) * Screen.height, p.z - c.z);
        }
    }
}
