// Stand-in for the Standard Assets' CrossPlatformInput: virtual axes and the on-screen joystick, set by the host.
using System.Collections.Generic;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static float GetAxis(string name) { return axes.TryGetValue(name, out float v) ? v : 0f; }
        public static void SetAxis(string name, float value) { axes[name] = value; }
        internal static void Reset() { axes.Clear(); }
    }

    public class Joystick : UnityEngine.MonoBehaviour
    {
        public delegate void JoystickClicked();
        public static event JoystickClicked OnClicked;

        /// <summary>What a touch on the joystick raises.</summary>
        public static void Press() { OnClicked?.Invoke(); }
    }
}
