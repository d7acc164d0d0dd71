// Stand-in for the Unity engine's platform side: Time, Input, Screen, Camera, Application,
// PlayerPrefs, audio, renderers, sprites, attributes, the Android Java bridge and scene loading.
// Not Unity's code: there is no device, renderer or speaker, so what they would show, play, open
// or send is written to standard output.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float time => (float)Engine.time;
        public static float deltaTime { get; internal set; }
        public static float fixedDeltaTime => (float)Engine.FixedStep;
        public static float timeScale { get; set; } = 1f;
    }

    public enum TouchPhase { Moved }

    public enum KeyCode { None, Escape, S }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 deltaPosition;
    }

    // Set by the player for one frame.
    public static class Input
    {
        internal static Touch? touch;
        internal static bool mouseUp;
        internal static KeyCode key;
        internal static Vector3 mouse;

        public static int touchCount => touch.HasValue ? 1 : 0;
        /// <summary>
        /// The index is ignored, so any index gives the one touch, where Unity throws for an index
        /// at or past touchCount.
        /// </summary>
        public static Touch GetTouch(int index) => touch.Value;
        public static Vector3 mousePosition => mouse;
        /// <summary>
        /// Only button 0 is reported here, so the right and middle buttons always read false,
        /// unlike Unity.
        /// </summary>
        public static bool GetMouseButtonUp(int button) => button == 0 && mouseUp;
        public static bool GetKeyDown(KeyCode key) => key == Input.key;

        internal static void Clear()
        {
            touch = null;
            mouseUp = false;
            key = KeyCode.None;
        }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Screen
    {
        public static int width { get; internal set; } = 600;
        public static int height { get; internal set; } = 1000;
        public static int sleepTimeout { get; set; }
    }

    // Orthographic, looking along +z.
    public sealed class Camera : Behaviour
    {
        internal float orthographicSize = 5f;

        /// <summary>
        /// Here this is the first active Camera in creation order, while Unity picks the first
        /// enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault();

        float HalfWidth => orthographicSize * Screen.width / Screen.height;

        public Ray ScreenPointToRay(Vector3 position) => new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, 0)), Vector3.forward);

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            var eye = transform.position;
            return new Vector3(eye.x + (position.x * 2 / Screen.width - 1) * HalfWidth,
                eye.y + (position.y * 2 / Screen.height - 1) * orthographicSize, eye.z + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var eye = transform.position;
            return new Vector3(((position.x - eye.x) / HalfWidth + 1) * Screen.width / 2,
                ((position.y - eye.y) / orthographicSize + 1) * Screen.height / 2, position.z - eye.z);
        }
    }

    public static class Application
    {
        public static string identifier { get; internal set; } = "";
        public static string companyName { get; internal set; } = "";
        public static string productName { get; internal set; } = "";

        public static void OpenURL(string url) => Console.WriteLine("url: " + url);

        // Ends the player's run.
        public static void Quit() => Engine.quit = true;

        // No renderer: a blank PNG of the screen's size.
        public static void CaptureScreenshot(string filename)
        {
            // The file is written at once and every pixel is black, while Unity captures the
            // rendered screen at the end of the frame, so there the file is not yet written when
            // the call returns.
            var pixels = new MemoryStream();
            using (var z = new ZLibStream(pixels, CompressionLevel.Optimal, true))
                for (int row = 0; row < Screen.height; row++) z.Write(new byte[1 + Screen.width * 3]);
            var header = new byte[13];
            BigEndian(header, 0, Screen.width);
            BigEndian(header, 4, Screen.height);
            header[8] = 8; header[9] = 2;
            using (var file = File.Create(filename))
            {
                file.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
                Chunk(file, "IHDR", header);
                Chunk(file, "IDAT", pixels.ToArray());
                Chunk(file, "IEND", new byte[0]);
            }
            Console.WriteLine("screenshot: " + filename);
        }

        static void BigEndian(byte[] buffer, int at, int value)
        {
            for (int i = 0; i < 4; i++) buffer[at + i] = (byte)(value >> (24 - 8 * i));
        }

        static void Chunk(Stream file, string type, byte[] data)
        {
            var body = System.Text.Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
            var number = new byte[4];
            BigEndian(number, 0, data.Length);
            file.Write(number);
            file.Write(body);
            uint crc = 0xFFFFFFFF;
            foreach (var b in body)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            BigEndian(number, 0, (int)~crc);
            file.Write(number);
        }
    }

    // Kept in memory for the run; a key holds one type, and another type reads as the default.
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static bool HasKey(string key) => values.ContainsKey(key);
        internal static void DeleteAll() => values.Clear();
        public static int GetInt(string key) => values.TryGetValue(key, out var v) && v is int i ? i : 0;
        public static float GetFloat(string key) => values.TryGetValue(key, out var v) && v is float f ? f : 0f;
        public static string GetString(string key) => values.TryGetValue(key, out var v) && v is string s ? s : "";
        public static void SetInt(string key, int value) => values[key] = value;
        public static void SetFloat(string key, float value) => values[key] = value;
        public static void SetString(string key, string value) => values[key] = value;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public sealed class AudioClip : Object { }

    public sealed class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip)
        {
            if (enabled) Console.WriteLine("sound: " + clip?.name);
        }
    }

    public sealed class ParticleSystem : Component
    {
        /// <summary>
        /// Does nothing here; Unity starts the system emitting particles.
        /// </summary>
        public void Play() { }
    }

    public sealed class MeshRenderer : Component
    {
        public bool enabled = true;
    }

    public sealed class Sprite : Object { }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspectorAttribute : Attribute { }

    // No Android device: each call is written as "android: CLASS.METHOD(args)", and object
    // results are new stand-ins named after the member that gave them.
    public class AndroidJavaObject
    {
        readonly string className;

        public AndroidJavaObject(string className, params object[] args) => this.className = className;

        public void Call(string methodName, params object[] args) => Write(methodName, args);

        public T Call<T>(string methodName, params object[] args)
        {
            Write(methodName, args);
            return Result<T>(methodName);
        }

        public void CallStatic(string methodName, params object[] args) => Write(methodName, args);

        public T GetStatic<T>(string fieldName) => Result<T>(fieldName);

        /// <summary>
        /// Only string and AndroidJavaObject results work here: any other T, such as int or bool,
        /// fails the cast, where Unity returns the Java value.
        /// </summary>
        T Result<T>(string member) => typeof(T) == typeof(string)
            ? (T)(object)(className + "." + member)
            : (T)(object)new AndroidJavaObject(className + "." + member);

        void Write(string methodName, object[] args) =>
            Console.WriteLine($"android: {className}.{methodName}({string.Join(", ", args)})");

        public override string ToString() => className;
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    // The scene is loaded at the end of the frame.
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) => Engine.LoadSceneAtEndOfFrame(sceneBuildIndex);
        public static Scene GetActiveScene() => new Scene { buildIndex = Engine.activeScene };
    }
}
