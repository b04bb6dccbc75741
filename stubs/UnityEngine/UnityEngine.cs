// A stand-in for the Unity engine, not the engine: the types and members that the game's scripts call,
// written from those calls, with no rendering. What a player would see or hear goes to Engine.Log.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        /// <summary>
        /// Only a GameObject can be destroyed here, and any other object fails the cast; Unity also
        /// destroys components and assets.
        /// </summary>
        public static void Destroy(Object obj, float t = 0f) => Engine.Destroy((GameObject)obj, t);
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new();
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.Objects.Add(this);
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
            if (!value) Engine.Routines.RemoveAll(r => r.Owner.gameObject == this);
        }

        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            Engine.Components.Add(component);
            return component;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public void StartCoroutine(IEnumerator routine) => Engine.Resume(new Engine.Routine { Owner = this, Steps = routine });
        public static void print(object message) => Engine.Log.Add("print " + message);
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;

        public Vector3 TransformDirection(Vector3 direction) => rotation * direction;
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 forward => new(0, 0, 1);
        public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
        internal float this[int i] => i == 0 ? x : i == 1 ? y : z;

        public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);
        public static bool operator ==(Vector3 a, Vector3 b) => (a - b).magnitude < 1e-5f;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
        public override bool Equals(object other) => other is Vector3 v && this == v;
        /// <summary>
        /// Always 0, unlike Unity, which hashes the components; a fixed hash keeps vectors that ==
        /// finds equal within 1e-5 in one bucket.
        /// </summary>
        public override int GetHashCode() => 0;
        /// <summary>
        /// Keeps one to three decimals, so 11.699 prints whole; Unity's default prints a fixed
        /// count of decimals.
        /// </summary>
        public override string ToString() => FormattableString.Invariant($"({x:0.0##}, {y:0.0##}, {z:0.0##})");

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            var way = target - current;
            var length = way.magnitude;
            return length <= maxDistanceDelta ? target : current + way * (maxDistanceDelta / length);
        }
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

        public static Quaternion identity => new(0, 0, 0, 1);

        public static Quaternion operator *(Quaternion a, Quaternion b) => new(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            var r = q * new Quaternion(v.x, v.y, v.z, 0) * new Quaternion(-q.x, -q.y, -q.z, q.w);
            return new Vector3(r.x, r.y, r.z);
        }

        // Turns about y toward the direction, then tilts about x; a zero direction gives no turn.
        public static Quaternion LookRotation(Vector3 forward)
        {
            float yaw = MathF.Atan2(forward.x, forward.z) / 2;
            float pitch = -MathF.Atan2(forward.y, MathF.Sqrt(forward.x * forward.x + forward.z * forward.z)) / 2;
            return new Quaternion(0, MathF.Sin(yaw), 0, MathF.Cos(yaw)) * new Quaternion(MathF.Sin(pitch), 0, 0, MathF.Cos(pitch));
        }

        public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
        {
            t = Math.Clamp(t, 0f, 1f);
            float dot = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w, sign = dot < 0 ? -1 : 1;
            float angle = MathF.Acos(Math.Min(dot * sign, 1f)), sin = MathF.Sin(angle);
            float wa = sin < 1e-4f ? 1 - t : MathF.Sin((1 - t) * angle) / sin;
            float wb = (sin < 1e-4f ? t : MathF.Sin(t * angle) / sin) * sign;
            var q = new Quaternion(a.x * wa + b.x * wb, a.y * wa + b.y * wb, a.z * wa + b.z * wb, a.w * wa + b.w * wb);
            float length = MathF.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
            return new Quaternion(q.x / length, q.y / length, q.z / length, q.w / length);
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
    }

    public static class Physics
    {
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            direction = direction * (1 / direction.magnitude);
            foreach (var box in Engine.Boxes())
                if (box.Entry(origin, direction) is float distance && distance <= maxDistance)
                {
                    maxDistance = distance;
                    hitInfo.collider = box;
                }
            return hitInfo.collider != null;
        }
    }

    public class Collider : Behaviour { }

    // An axis-aligned box of the given size, centred on its object's position.
    public class BoxCollider : Collider
    {
        /// <summary>
        /// The box has no center offset and ignores its object's rotation and scale, unlike Unity's
        /// BoxCollider, which has a center and turns and scales with its transform.
        /// </summary>
        public Vector3 size = new(1, 1, 1);

        // How far along the ray it enters the box; null when it misses or starts inside.
        internal float? Entry(Vector3 origin, Vector3 direction)
        {
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                float low = transform.position[i] - size[i] / 2, high = transform.position[i] + size[i] / 2;
                if (direction[i] == 0)
                {
                    if (origin[i] <= low || origin[i] >= high) return null;
                    continue;
                }
                float a = (low - origin[i]) / direction[i], b = (high - origin[i]) / direction[i];
                near = Math.Max(near, Math.Min(a, b));
                far = Math.Min(far, Math.Max(a, b));
            }
            return near > 0 && near <= far ? near : null;
        }

        internal bool Overlaps(BoxCollider other) => Enumerable.Range(0, 3).All(i =>
            Math.Abs(transform.position[i] - other.transform.position[i]) < (size[i] + other.size[i]) / 2);
    }

    public class Texture : Object { }

    public class Material
    {
        public Texture mainTexture;
    }

    public class MeshRenderer : Behaviour
    {
        /// <summary>
        /// One shared material, whereas Unity's material getter gives the renderer its own copy on
        /// first access.
        /// </summary>
        public Material material = new();
    }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object, new()
        {
            var folder = Path.Combine(AppContext.BaseDirectory, "Resources");
            // Gives a blank object named after the path when a matching file sits in a Resources
            // folder beside the program, where Unity loads the asset's contents.
            return Directory.Exists(folder) && Directory.GetFiles(folder, path + ".*").Length > 0 ? new T { name = path } : null;
        }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip) => Engine.Log.Add("sound " + clip?.name);
        public void Play() => Engine.Log.Add("sound " + gameObject.name);
        public void Stop() => Engine.Log.Add("sound stopped " + gameObject.name);
    }

    public class Animator : Behaviour
    {
        public void SetBool(string name, bool value) => Engine.Log.Add($"animator {gameObject.name} {name}={value}");
        public void SetTrigger(string name) => Engine.Log.Add($"animator {gameObject.name} {name}");
    }

    // Kept in memory for the program's run.
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> saved = new();

        public static bool HasKey(string key) => saved.ContainsKey(key);
        public static int GetInt(string key) => saved.GetValueOrDefault(key);

        public static void SetInt(string key, int value)
        {
            saved[key] = value;
            Engine.Log.Add($"save {key}={value}");
        }

        public static void DeleteKey(string key)
        {
            saved.Remove(key);
            Engine.Log.Add($"save {key} deleted");
        }
    }

    /// <summary>
    /// Only Escape, unlike Unity's full key list, so Game's key command parses no other name.
    /// </summary>
    public enum KeyCode { Escape }

    // A key or button is down during the frame after the host presses it.
    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => Engine.Down.Contains(key.ToString());
        public static bool GetButtonDown(string buttonName) => Engine.Down.Contains(buttonName);
    }

    public static class Random
    {
        static readonly System.Random random = new();

        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public static class Application
    {
        public static void Quit()
        {
            Engine.Log.Add("quit");
            Engine.Quitting = true;
        }

        public static void OpenURL(string url) => Engine.Log.Add("open " + url);
    }
}

namespace UnityEngine.UI
{
    public class Slider : Behaviour
    {
        /// <summary>
        /// A plain field: setting it neither clamps to a range nor raises a change event, unlike
        /// Unity's Slider, so Game.Slide calls the menu's handler itself.
        /// </summary>
        public float value;
    }

    public class Image : Behaviour { }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Takes effect at the end of the frame.
        public static void LoadScene(int sceneBuildIndex) => Engine.SceneToLoad = sceneBuildIndex;
    }
}

namespace UnityEngine.XR
{
    public static class XRSettings
    {
        public static void LoadDeviceByName(string deviceName) => Engine.Log.Add("XR device " + deviceName);

        public static bool enabled
        {
            get;
            set { field = value; Engine.Log.Add("XR enabled " + value); }
        }
    }
}

// The ads service is not rebuilt: this namespace is here so that the scripts' using compiles.
namespace UnityEngine.Advertisements
{
    public static class Advertisement { }
}
