// Stand-in for the Unity engine: the frame loop that the console host drives, time, input and the
// engine's small services, written from how the game's scripts call them. What a player would
// see or hear is printed, one line each.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Engine
    {
        class Routine { public MonoBehaviour owner; public IEnumerator steps; public int frame; public float due; }

        static List<Routine> routines = new List<Routine>();
        static List<(Object target, float due)> doomed = new List<(Object, float)>();

        // One frame: pending Starts, then Updates, coroutines, timed destroys and the trails' points.
        public static void Step()
        {
            foreach (MonoBehaviour behaviour in Behaviours().Where(b => !b.started))
            {
                behaviour.started = true;
                behaviour.Send("Start");
            }
            foreach (MonoBehaviour behaviour in Behaviours().Where(b => b.started)) behaviour.Send("Update");
            foreach (Routine routine in routines.Where(r => r.frame < Time.frameCount && Time.time >= r.due - 1e-4f).ToList())
            {
                routines.Remove(routine);
                if (routine.owner != null) Resume(routine.owner, routine.steps);
            }
            foreach (var item in doomed.Where(d => Time.time >= d.due - 1e-4f).ToList())
            {
                doomed.Remove(item);
                item.target.Kill();
            }
            foreach (TrailRenderer trail in Object.FindObjectsOfType<TrailRenderer>())
            {
                Vector3 point = trail.transform.position;
                if (trail.enabled && trail.emitting && (trail.points.Count == 0 || !trail.points[^1].Equals(point))) trail.points.Add(point);
            }
            Input.EndFrame();
            Time.frameCount++;
        }

        static IEnumerable<MonoBehaviour> Behaviours() =>
            Object.FindObjectsOfType<MonoBehaviour>().Where(b => b.enabled).ToList();

        internal static void Resume(MonoBehaviour owner, IEnumerator steps)
        {
            if (!steps.MoveNext()) return;
            float wait = steps.Current is WaitForSeconds w ? w.seconds : 0;
            routines.Add(new Routine { owner = owner, steps = steps, frame = Time.frameCount, due = Time.time + wait });
        }

        internal static void DestroyLater(Object target, float t) => doomed.Add((target, Time.time + t));
    }

    public static class Time
    {
        public static int frameCount { get; internal set; }
        /// <summary>
        /// Every frame lasts a fixed 0.02 seconds in this stub, unlike Unity, where deltaTime is
        /// measured each frame.
        /// </summary>
        public static float deltaTime => 0.02f;
        public static float time => frameCount * deltaTime;
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Input
    {
        public static Vector3 mousePosition;
        static bool held, down;

        /// <summary>
        /// Only the left button ever reads as held in this stub; Unity also reports the right and
        /// middle buttons.
        /// </summary>
        public static bool GetMouseButton(int button) => button == 0 && held;
        // True only in the frame the button went down.
        public static bool GetMouseButtonDown(int button) => button == 0 && down;

        // The host presses or lets go of the left button before a frame.
        public static void SetMouseButton(bool pressed)
        {
            down = pressed && !held;
            held = pressed;
        }

        internal static void EndFrame() => down = false;
    }

    public struct Vector2
    {
        public float x, y;
        public static Vector2 zero => new Vector2();
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public int pixelWidth = 800, pixelHeight = 600;

        public static Camera main => Object.FindObjectOfType<Camera>();

        // Orthographic: the screen's centre is the camera's position, its height 2 x orthographicSize units.
        public Vector3 ScreenToWorldPoint(Vector3 screen)
        {
            Vector3 at = transform.position;
            return new Vector3(at.x + (screen.x - pixelWidth / 2f) * 2 * orthographicSize / pixelHeight,
                at.y + (screen.y - pixelHeight / 2f) * 2 * orthographicSize / pixelHeight, at.z + screen.z);
        }
    }

    public static class Random
    {
        static System.Random random = new System.Random();
        public static int Range(int min, int max) => random.Next(min, max);
        public static float Range(float min, float max) => min + (max - min) * random.Next(1000001) / 1000000f;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in memory and are lost when the process ends, unlike Unity's
        /// PlayerPrefs, which are saved between runs.
        /// </summary>
        static Dictionary<string, int> values = new Dictionary<string, int>();
        public static void SetInt(string key, int value) => values[key] = value;
        public static int GetInt(string key, int defaultValue) => values.GetValueOrDefault(key, defaultValue);
        public static void DeleteAll() => values.Clear();
    }

    public static class Resources
    {
        // Finds a file shipped in the build's Resources folder by its name, without extension.
        public static T Load<T>(string path) where T : Object, new()
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources");
            return Directory.Exists(folder) && Directory.GetFiles(folder, path + ".*").Length > 0 ? new T { name = path } : null;
        }
    }

    public enum CursorMode { Auto }

    public static class Cursor
    {
        public static Texture2D current { get; private set; }

        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode)
        {
            current = texture;
            Console.WriteLine("Cursor: " + texture.name);
        }
    }

    public class Texture2D : Object
    {
        /// <summary>
        /// Width and height are ignored in this stub; a Unity texture has that size.
        /// </summary>
        public Texture2D(int width, int height) { }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public void Play() => Console.WriteLine("Music: " + clip.name + (loop ? " (looping)" : ""));
        /// <summary>
        /// volumeScale is ignored in this stub; Unity scales the clip's loudness by it.
        /// </summary>
        public void PlayOneShot(AudioClip oneShot, float volumeScale) => Console.WriteLine("Sound: " + oneShot.name);
    }

    public class Animator : Behaviour
    {
        public void SetTrigger(string trigger) => Console.WriteLine("Trigger " + trigger + " on " + gameObject.name);
    }

    public class TrailRenderer : Behaviour
    {
        public bool emitting = true;
        // The points emitted since the last Clear.
        public List<Vector3> points = new List<Vector3>();
        public void Clear() => points.Clear();
    }
}
