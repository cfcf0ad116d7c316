// Stand-in for the Unity engine: the host's input hooks, set before each frame (written from the game's callers, no engine source).
// State stays as set until set again; Input.EndFrame (called by Host.Frame) makes this frame's keys and buttons "last frame".
namespace UnityEngine
{
    public static partial class Host
    {
        public static void SetKeys(params KeyCode[] held) => Input.held = new System.Collections.Generic.HashSet<KeyCode>(held);
        public static void SetAxis(string name, float value) => Input.axes[name] = value;
        public static void SetMouseButton(int button, bool held) => Input.mouse[button] = held;
        public static void SetTouches(params Touch[] touches) => Input.touchList = (Touch[])touches.Clone();
        public static void SetGyroGravity(Vector3 gravity) => Input.gyro.gravity = gravity;
        public static void SetPlatform(bool isMobilePlatform, bool touchSupported)
        {
            Application.isMobilePlatform = isMobilePlatform;
            Input.touchSupported = touchSupported;
        }
    }
}
