// A stand-in for the Unity engine, not the engine: what runs the scripts. The host builds a scene's
// objects, sets BuildScene, presses keys and advances frames; it reads what happened in Log.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal class Routine
        {
            public MonoBehaviour Owner;
            public IEnumerator Steps;
            public long Due;
        }

        public static readonly List<string> Log = new();
        public static readonly List<GameObject> Objects = new();
        public static Action<int> BuildScene;
        public static bool Quitting;
        internal static readonly List<Component> Components = new();
        internal static readonly List<Routine> Routines = new();
        internal static int? SceneToLoad;
        internal static HashSet<string> Down = new();
        static HashSet<string> pressed = new();
        static readonly List<(GameObject obj, long due)> destroys = new();
        static HashSet<(BoxCollider, BoxCollider)> touching = new();
        static long now; // milliseconds since the program started

        public static void Press(string keyOrButton) => pressed.Add(keyOrButton);

        // Every object of the scene goes, then the host builds scene n.
        public static void Load(int n)
        {
            Objects.Clear();
            Components.Clear();
            Routines.Clear();
            destroys.Clear();
            touching.Clear();
            pressed.Clear();
            Log.Add($"scene {n} loaded");
            BuildScene(n);
        }

        // Runs one frame of the given length; true when it loaded a scene.
        public static bool Frame(float seconds)
        {
            Time.deltaTime = seconds;
            now += (long)Math.Round(seconds * 1000);
            (Down, pressed) = (pressed, new());
            var behaviours = Components.OfType<MonoBehaviour>().Where(b => b.gameObject.activeSelf).ToList();
            // Awake runs here, in the first frame its object is active, not when the object is
            // made as in Unity; Start then follows in the same frame, before Update, as in Unity.
            foreach (var b in behaviours.Where(b => !b.awoken && b.gameObject.activeSelf))
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            foreach (var b in behaviours.Where(b => !b.started && b.enabled && b.gameObject.activeSelf))
            {
                b.started = true;
                Send(b, "Start");
            }
            foreach (var b in behaviours.Where(b => b.started && b.enabled && b.gameObject.activeSelf))
                Send(b, "Update");
            CheckTriggers();
            foreach (var r in Routines.Where(r => r.Due <= now).ToList())
                if (Routines.Contains(r)) Resume(r);
            foreach (var d in destroys.Where(d => d.due <= now).ToList())
            {
                destroys.Remove(d);
                Objects.Remove(d.obj);
                Components.RemoveAll(c => c.gameObject == d.obj);
                Routines.RemoveAll(r => r.Owner.gameObject == d.obj);
            }
            if (SceneToLoad is not int n) return false;
            SceneToLoad = null;
            Load(n);
            return true;
        }

        internal static IEnumerable<BoxCollider> Boxes() =>
            Components.OfType<BoxCollider>().Where(b => b.enabled && b.gameObject.activeSelf);

        internal static void Destroy(GameObject obj, float t) => destroys.Add((obj, now + (long)Math.Round(t * 1000)));

        // Runs a routine up to its next yield: null waits a frame, WaitForSeconds its seconds.
        internal static void Resume(Routine r)
        {
            if (!Routines.Contains(r)) Routines.Add(r);
            if (!r.Steps.MoveNext()) Routines.Remove(r);
            else r.Due = now + (r.Steps.Current is WaitForSeconds w ? (long)Math.Round(w.seconds * 1000) : 1);
        }

        /// <summary>
        /// Any two overlapping enabled boxes on shown objects send trigger messages both ways,
        /// unlike Unity, which also needs one of them to be a trigger and a Rigidbody or
        /// CharacterController on one side.
        /// </summary>
        static void CheckTriggers()
        {
            var boxes = Boxes().ToList();
            var overlapping = new HashSet<(BoxCollider, BoxCollider)>();
            for (int i = 0; i < boxes.Count; i++)
                for (int j = i + 1; j < boxes.Count; j++)
                    if (boxes[i].Overlaps(boxes[j])) overlapping.Add((boxes[i], boxes[j]));
            var entered = overlapping.Except(touching).ToList();
            var left = touching.Except(overlapping).Where(p => boxes.Contains(p.Item1) && boxes.Contains(p.Item2)).ToList();
            touching = overlapping;
            foreach (var (a, b) in entered) Contact(a, b, "OnTriggerEnter");
            foreach (var (a, b) in left) Contact(a, b, "OnTriggerExit");
        }

        static void Contact(BoxCollider a, BoxCollider b, string message)
        {
            foreach (var script in a.gameObject.GetComponents<MonoBehaviour>()) Send(script, message, b);
            foreach (var script in b.gameObject.GetComponents<MonoBehaviour>()) Send(script, message, a);
        }

        static void Send(MonoBehaviour script, string message, params object[] args) =>
            script.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(script, BindingFlags.DoNotWrapExceptions, null, args, null);
    }
}
