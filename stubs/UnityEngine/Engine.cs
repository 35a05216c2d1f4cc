// Plain stand-in for the Unity engine, written from what the scripts in src/ call: the frame loop
// and the state that the engine sets and the scripts read (time, screen, input, device).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The engine's side: the scene's objects and the frame loop that the program hosting the
    /// scripts calls.
    /// </summary>
    public static class Engine
    {
        public static readonly List<GameObject> objects = new List<GameObject>();

        /// <summary>
        /// Empties the scene, the input and the cursor's state, for a new scene.
        /// </summary>
        public static void Clear()
        {
            objects.Clear();
            Physics.Clear();
            Input.Clear();
            Screen.lockCursor = false;
            Screen.showCursor = true;
            Application.quitRequested = false;
        }

        /// <summary>
        /// One frame as Unity runs it: Start for each new script, FixedUpdate, one physics step,
        /// then Update. Inactive objects and their children get no messages.
        /// </summary>
        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Send(null);
            Send("FixedUpdate");
            Physics.Step(deltaTime);
            Send("Update");
            Input.EndFrame();
        }

        private static void Send(string message)
        {
            foreach (MonoBehaviour b in objects.ToList().SelectMany(o => o.GetComponents<MonoBehaviour>()).ToList())
            {
                if (!b.gameObject.activeInHierarchy) continue;
                if (!b.started)
                {
                    b.started = true;
                    Call(b, "Start");
                }
                if (message != null) Call(b, message);
            }
        }

        /// <summary>
        /// Calls the script's method of that name, public or private, when it has one.
        /// </summary>
        internal static void Call(MonoBehaviour b, string message, params object[] args)
        {
            MethodInfo m = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            m?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : args, null);
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public static class Screen
    {
        public static int width = 960, height = 600;
        public static bool lockCursor, showCursor = true;
    }

    public enum DeviceType { Handheld, Desktop }

    public static class SystemInfo
    {
        public static DeviceType deviceType = DeviceType.Desktop;
    }

    public enum KeyCode
    {
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        F, N, S, T, V, Escape,
        LeftArrow, RightArrow, UpArrow, DownArrow,
        Keypad2, Keypad4, Keypad5, Keypad6, Keypad8
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position, deltaPosition;
        public TouchPhase phase;
    }

    /// <summary>
    /// Input as the engine sets it for one frame: what went down or up, the mouse axes and the
    /// touches last for that frame; held keys and buttons stay until released.
    /// </summary>
    public static class Input
    {
        private static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        private static readonly bool[] buttonHeld = new bool[3], buttonDown = new bool[3], buttonUp = new bool[3];
        private static Vector2 mouseDelta;

        public static Vector3 mousePosition { get; private set; }
        public static Touch[] touches { get; private set; } = new Touch[0];

        /// <summary>
        /// Moves the pointer; the "Mouse X" and "Mouse Y" axes give the move, in pixels, this frame.
        /// </summary>
        public static void MoveMouse(Vector3 position)
        {
            mouseDelta = mouseDelta + new Vector2(position.x - mousePosition.x, position.y - mousePosition.y);
            mousePosition = position;
        }

        public static void SetKey(KeyCode key, bool pressed)
        {
            if (pressed && held.Add(key)) down.Add(key);
            if (!pressed) held.Remove(key);
        }

        public static void SetMouseButton(int button, bool pressed)
        {
            if (pressed != buttonHeld[button]) (pressed ? buttonDown : buttonUp)[button] = true;
            buttonHeld[button] = pressed;
        }

        public static void AddTouch(Touch touch) => touches = touches.Append(touch).ToArray();

        internal static void EndFrame()
        {
            down.Clear();
            Array.Clear(buttonDown);
            Array.Clear(buttonUp);
            mouseDelta = Vector2.zero;
            touches = new Touch[0];
        }

        internal static void Clear()
        {
            EndFrame();
            held.Clear();
            Array.Clear(buttonHeld);
            mousePosition = Vector3.zero;
        }

        public static float GetAxis(string axisName)
        {
            if (axisName == "Mouse X") return mouseDelta.x;
            if (axisName == "Mouse Y") return mouseDelta.y;
            throw new ArgumentException("Input Axis " + axisName + " is not set up.");
        }

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetMouseButton(int button) => buttonHeld[button];
        public static bool GetMouseButtonDown(int button) => buttonDown[button];
        public static bool GetMouseButtonUp(int button) => buttonUp[button];
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        /// <summary>
        /// Set by Quit; the hosting program ends on it.
        /// </summary>
        public static bool quitRequested { get; internal set; }

        public static void Quit()
        {
            Console.WriteLine("Application.Quit");
            quitRequested = true;
        }
    }
}
