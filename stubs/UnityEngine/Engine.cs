// Plain stand-in for the Unity engine's own part: a frame is one physics step of Time.fixedDeltaTime,
// sending the scripts' messages, resuming coroutines, finding trigger enters, loading levels and
// taking the host's input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
    public static class Engine {
        // The code that builds each level, by name, for Application.LoadLevel.
        public static Dictionary<string, Action> levels = new Dictionary<string, Action>();
        // What GUI drew in the last frame.
        public static List<string> screen = new List<string>();
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<MonoBehaviour> waking = new List<MonoBehaviour>();
        internal static int frame;
        internal static float[] click;
        internal static string typed;
        static HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        // Each coroutine with the time at which it resumes.
        static Dictionary<IEnumerator, float> routines = new Dictionary<IEnumerator, float>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        // Keys go down in the next frame; a click and typed text reach the next frame's GUI.
        public static void Press(params KeyCode[] keys) => pressed.UnionWith(keys);
        public static void Click(float x, float y) => click = new[] { x, y };
        public static void Type(string text) => typed = text;

        public static void Frame() {
            Input.down = pressed;
            pressed = new HashSet<KeyCode>();
            MonoBehaviour[] woken = waking.ToArray();
            waking.Clear();
            foreach (MonoBehaviour b in woken) Send(b, "Awake");
            SendAll("FixedUpdate");
            Collider[] colliders = All<Collider>();
            foreach (Collider a in colliders)
                foreach (Collider b in colliders) {
                    if (a == b || !Overlap(a, b)) touching.Remove((a, b));
                    else if (touching.Add((a, b))) foreach (MonoBehaviour m in a.gameObject.components.OfType<MonoBehaviour>()) Send(m, "OnTriggerEnter", b);
                }
            Resume(true);
            SendAll("Update");
            Resume(false);
            screen.Clear();
            GUI.control = 0;
            if (click != null) GUI.focus = -1;
            SendAll("OnGUI");
            click = null;
            typed = null;
            if (Application.levelToLoad != null) Load();
            frame++;
        }

        // Resumes the due coroutines: those waiting for the fixed update right after the physics step, the rest after Update.
        static void Resume(bool fixedStep) {
            foreach (var r in routines.ToArray()) if (Time.fixedTime >= r.Value && (r.Key.Current is WaitForFixedUpdate) == fixedStep) Step(r.Key);
        }

        // Runs a coroutine to its next yield: WaitForSeconds resumes it by time, any other yield in the next frame.
        internal static void Step(IEnumerator routine) {
            if (routine.MoveNext()) routines[routine] = Time.fixedTime + ((routine.Current as WaitForSeconds)?.seconds ?? 0.01f);
            else routines.Remove(routine);
        }

        static T[] All<T>() => objects.SelectMany(o => o.components).OfType<T>().ToArray();

        static void SendAll(string message) {
            foreach (MonoBehaviour b in All<MonoBehaviour>()) Send(b, message);
        }

        static void Send(MonoBehaviour b, string message, params object[] args) =>
            b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(b, args);

        // Triggers meet by their boxes in world axes; a capsule has Unity's default radius, 0.5.
        static bool Overlap(Collider a, Collider b) {
            Vector3 d = a.transform.position + a.center - b.transform.position - b.center, s = (Size(a) + Size(b)) * 0.5f;
            return Math.Abs(d.x) < s.x && Math.Abs(d.y) < s.y && Math.Abs(d.z) < s.z;
        }

        static Vector3 Size(Collider c) => c is CapsuleCollider capsule ? new Vector3(1, capsule.height, 1) : ((BoxCollider)c).size;

        // Destroys every object, which ends its coroutines, and builds the named level again.
        static void Load() {
            foreach (GameObject o in objects) {
                o.destroyed = true;
                o.components.ForEach(c => c.destroyed = true);
            }
            objects.Clear();
            routines.Clear();
            touching.Clear();
            Application.loadedLevelName = Application.levelToLoad;
            Application.levelToLoad = null;
            levels[Application.loadedLevelName]();
        }
    }
}
