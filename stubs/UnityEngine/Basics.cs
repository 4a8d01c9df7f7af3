// Stand-in for Unity's Time, Screen, Input, Random, Debug and HideInInspector, written for this project so the
// game's scripts run without the engine. It is not Unity's code. Time is simulated by Engine.
namespace UnityEngine
{
    public static class Time
    {
        internal static double now;

        public static float time
        {
            get { return (float)now; }
        }

        public static float deltaTime { get; internal set; } = Engine.Step;

        public static float fixedDeltaTime
        {
            get { return Engine.Step; }
        }
    }

    public static class Screen
    {
        public static int width
        {
            get { return 1080; }
        }

        public static int height
        {
            get { return 1920; }
        }
    }

    public static class Input
    {
        private static readonly bool[] buttons = new bool[3];

        public static bool GetMouseButton(int button)
        {
            return button >= 0 && button < buttons.Length && buttons[button];
        }

        // Set by the host: whether the given mouse button (0 = left / touch) is held.
        public static void SetMouseButton(int button, bool down)
        {
            buttons[button] = down;
        }

        internal static void ReleaseAll()
        {
            System.Array.Clear(buttons, 0, buttons.Length);
        }
    }

    public static class Random
    {
        private static System.Random generator = new System.Random();

        public static void InitState(int seed)
        {
            generator = new System.Random(seed);
        }

        // The maximum is left out.
        public static int Range(int min, int max)
        {
            if (max <= min)
            {
                return min;
            }
            return generator.Next(min, max);
        }

        public static float Range(float min, float max)
        {
            return min + (float)generator.NextDouble() * (max - min);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            System.Console.Error.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            System.Console.Error.WriteLine("Warning: " + message);
        }

        public static void LogError(object message)
        {
            System.Console.Error.WriteLine("Error: " + message);
        }

        public static void LogException(System.Exception e)
        {
            System.Console.Error.WriteLine("Exception: " + e);
        }
    }

    [System.AttributeUsage(System.AttributeTargets.Field)]
    public class HideInInspector : System.Attribute
    {
    }
}
