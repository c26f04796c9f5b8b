// Stand-in for Unity's value types and small static classes that the scripts call.
using System;
using System.Globalization;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        /// <summary>
        /// Each part is printed with all its float digits in the current culture, whereas Unity's
        /// Vector2.ToString rounds each part to a fixed number of decimals.
        /// </summary>
        public override string ToString() { return "(" + x + ", " + y + ")"; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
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
        public static Color white { get { return new Color(1, 1, 1, 1); } }
        public static Color black { get { return new Color(0, 0, 0, 1); } }

        public static implicit operator Color(Color32 c) { return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f); }
        public static implicit operator Color32(Color c)
        {
            return new Color32(B(c.r), B(c.g), B(c.b), B(c.a));
        }
        static byte B(float v) { return (byte)Math.Round(Mathf.Clamp01(v) * 255f); }

        public override string ToString()
        {
            // The result is a hex string here, whereas Unity prints RGBA( ) with each channel as a
            // fraction.
            return "#" + ColorUtility.ToHtmlStringRGBA(this);
        }
    }

    public struct Color32
    {
        public byte r, g, b, a;
        public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public static class ColorUtility
    {
        /// <summary>Parses #RGB, #RRGGBB and #RRGGBBAA; on failure the colour is all zero.</summary>
        public static bool TryParseHtmlString(string html, out Color color)
        {
            // Colour names such as red, and the #RGBA form, fail here, though Unity's
            // TryParseHtmlString accepts both.
            color = new Color();
            if (html == null || !html.StartsWith("#")) return false;
            string h = html.Substring(1);
            if (h.Length == 3) h = "" + h[0] + h[0] + h[1] + h[1] + h[2] + h[2];
            if (h.Length == 6) h += "FF";
            uint v;
            if (h.Length != 8 || !uint.TryParse(h, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out v)) return false;
            color = new Color32((byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v);
            return true;
        }

        public static string ToHtmlStringRGBA(Color color)
        {
            Color32 c = color;
            return c.r.ToString("X2") + c.g.ToString("X2") + c.b.ToString("X2") + c.a.ToString("X2");
        }
    }

    public static class Mathf
    {
        public static float Clamp01(float v) { return v < 0 ? 0 : v > 1 ? 1 : v; }
        public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
    }

    public enum ScreenOrientation { Portrait, LandscapeLeft }

    public static class Screen
    {
        /// <summary>
        /// These are fixed values, not the real screen size that Unity reports.
        /// </summary>
        public static int width = 1080;
        public static int height = 1920;
        public static ScreenOrientation orientation = ScreenOrientation.Portrait;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize;
        /// <summary>
        /// This is one fixed camera with no game object, whereas Unity's Camera.main finds the
        /// enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main = new Camera();
    }

    public class Material
    {
        public Texture mainTexture;
    }

    public class Renderer : Component
    {
        public Material material = new Material();
    }

    public enum KeyCode { None, Escape, Return, Space }

    public static class Input
    {
        public static bool GetKey(KeyCode key) { return Engine.keys.ContainsKey(key); }
        public static bool GetKeyDown(KeyCode key) { return Engine.keysDown.Contains(key); }
    }

    public static class Handheld
    {
        public static void Vibrate() { Debug.Log("Handheld.Vibrate"); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(message); }
    }

    public class AudioClip : Object { }

    /// <summary>Plays nothing: it logs the clip and the volume.</summary>
    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip c, float v) { Debug.Log("AudioSource.PlayOneShot " + (c == null ? "(none)" : c.name) + " at " + v); }
    }
}
