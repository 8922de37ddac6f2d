// Stand-in for Unity's Input (mouse, keys, touches, location service), Screen and Application.
// The host or a test sets their state; the frame loop calls Input.EndFrame after each frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static readonly bool[] held = new bool[3];
        static readonly bool[] down = new bool[3];
        static readonly bool[] up = new bool[3];
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static Touch[] touchList = new Touch[0];

        public static Vector3 mousePosition { get; set; }

        // A copy, as Unity gives.
        public static Touch[] touches
        {
            get => (Touch[])touchList.Clone();
            set => touchList = value == null ? new Touch[0] : (Touch[])value.Clone();
        }
        public static int touchCount => touchList.Length;
        public static Touch GetTouch(int index) => touchList[index];

        public static LocationService location { get; set; } = new LocationService();

        public static bool GetMouseButton(int button) => held[button];
        public static bool GetMouseButtonDown(int button) => down[button];
        public static bool GetMouseButtonUp(int button) => up[button];
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);

        // Host/test: press or release a mouse button; Down/Up hold for the frame it changes in.
        public static void SetMouseButton(int button, bool isDown)
        {
            if (isDown && !held[button]) down[button] = true;
            if (!isDown && held[button]) up[button] = true;
            held[button] = isDown;
        }

        // Host/test: the key goes down in this frame.
        public static void SetKey(KeyCode key) { keysDown.Add(key); }

        // Frame loop: ends the one-frame Down/Up flags.
        public static void EndFrame()
        {
            for (int i = 0; i < down.Length; i++) { down[i] = false; up[i] = false; }
            keysDown.Clear();
        }

        // Host/test: back to no input at all.
        public static void Reset()
        {
            EndFrame();
            for (int i = 0; i < held.Length; i++) held[i] = false;
            mousePosition = Vector3.zero;
            touchList = new Touch[0];
            location = new LocationService();
        }
    }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Ended = 3,
        Canceled = 4
    }

    public enum KeyCode
    {
        Escape = 27,
        D = 100,
        R = 114
    }

    // The device's location service; the host or a test sets what the device answers.
    public class LocationService
    {
        public bool isEnabledByUser { get; set; }
        public LocationServiceStatus status { get; set; } = LocationServiceStatus.Stopped;
        public LocationInfo lastData { get; set; }

        public void Start() { status = LocationServiceStatus.Running; }
    }

    public struct LocationInfo
    {
        public float latitude { get; set; }
        public float longitude { get; set; }
    }

    public enum LocationServiceStatus
    {
        Stopped = 0,
        Initializing = 1,
        Running = 2,
        Failed = 3
    }

    public static class Screen
    {
        // Host/test sets these; a portrait phone by default.
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public enum ScreenOrientation
    {
        Portrait = 1,
        LandscapeLeft = 3
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Application
    {
        // Host/test sets the platform; Android by default.
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;

        // Recorded for the host and tests.
        public static bool quitCalled;
        public static string openedURL;

        public static void Quit()
        {
            quitCalled = true;
        }

        public static void OpenURL(string url) { openedURL = url; }
    }

    public enum RuntimePlatform
    {
        OSXPlayer = 1,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11
    }
}
