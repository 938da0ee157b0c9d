// Stand-in for the Unity engine (UnityEngine): value types, maths, time, screen, console, application and the
// immediate-mode GUI. There is no renderer: GUI.Box writes its text to the console when it changes.
using System;
using System.IO;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero => new Vector2(0, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white => new Color(1, 1, 1);
    }

    public struct Color32
    {
        public byte r, g, b, a;
        public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static implicit operator Color(Color32 c) => new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
    }

    public static class Mathf
    {
        public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
        public static float Clamp01(float value) => Math.Clamp(value, 0f, 1f);
        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public static class Screen
    {
        /// <summary>
        /// The size is fixed at 1280 by 720, while Unity reports the real window or display size.
        /// </summary>
        public static int width => 1280;
        public static int height => 720;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("ERROR: " + message);
    }

    public static class Application
    {
        /// <summary>Where the player keeps its files; set by the host (a test sets its own).</summary>
        public static string persistentDataPath =
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Plug");

        /// <summary>True once Quit was called: the host ends the player.</summary>
        public static bool isQuit { get; internal set; }

        public static void Quit()
        {
            Debug.Log("Application.Quit");
            isQuit = true;
        }
    }

    public enum TextAnchor { MiddleCenter }

    public class GUIStyle
    {
        public TextAnchor alignment;
        public int fontSize;
        public GUIStyle() { }
        public GUIStyle(GUIStyle other) { alignment = other.alignment; fontSize = other.fontSize; }
    }

    public class GUISkin
    {
        public GUIStyle box = new GUIStyle();
    }

    public static class GUI
    {
        public static GUISkin skin { get; } = new GUISkin();
        static string shown;

        public static void Box(Rect position, string text, GUIStyle style)
        {
            // Position and style are ignored; a text equal to the last one shown is not written
            // again, and the one field is shared by every caller.
            if (text == shown) return;
            shown = text;
            Console.WriteLine("[GUI.Box] " + text);
        }
    }
}
