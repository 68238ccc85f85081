// Plain stand-in for the Unity engine, written from what the scripts call; the frame loop that drives
// it is in Engine.cs. Quaternion holds a rotation about the vertical axis alone, all these scripts use.
using System;
using System.Collections;
using System.Collections.Generic;

#pragma warning disable 660, 661
namespace UnityEngine {
    public class Object {
        internal bool destroyed;
        public virtual string name { get; set; }
        // A destroyed object compares equal to null, as in Unity.
        public static bool operator ==(Object a, Object b) => a?.destroyed ?? true ? b?.destroyed ?? true : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
    }

    public class GameObject : Object {
        internal List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public Transform transform;
        public GameObject(string name) {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }
        public T AddComponent<T>() where T : Component, new() {
            T c = new T { gameObject = this };
            components.Add(c);
            if (c is MonoBehaviour b) Engine.waking.Add(b);
            return c;
        }
        public T GetComponent<T>() where T : Component => (T)components.Find(c => c is T);
        public Animation animation => GetComponent<Animation>();
    }

    public class Component : Object {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
    }

    /// <summary>
    /// Returns nothing here, unlike Unity, which returns a Coroutine handle; as in Unity, the
    /// routine runs to its first yield at once.
    /// </summary>
    public class MonoBehaviour : Component { public void StartCoroutine(IEnumerator routine) => Engine.Step(routine); }

    public class Transform : Component {
        public Transform parent;
        public Vector3 localPosition;
        public Quaternion localRotation;
        public Vector3 position {
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }
        public Quaternion rotation {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }
        public void Translate(Vector3 translation) => position += rotation * translation;
        public Transform FindChild(string name) => Engine.objects.Find(o => o.transform.parent == this && o.name == name)?.transform;
    }

    public class Collider : Component { public Vector3 center; }
    public class BoxCollider : Collider { public Vector3 size; }
    public class CapsuleCollider : Collider { public float height; }

    public class Animation : Component {
        public string clip;
        /// <summary>
        /// Switches the clip name at once, unlike Unity, which blends into the named animation over
        /// time.
        /// </summary>
        public void CrossFade(string animation) => clip = animation;
    }
    public class TextMesh : Component { public string text; }
    public class HideInInspector : Attribute { }

    public class WaitForSeconds {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public class WaitForEndOfFrame { }
    public class WaitForFixedUpdate { }

    public static class Debug { public static void Log(object message) => Console.WriteLine(message); }
    public static class Application {
        internal static string levelToLoad;
        public static string loadedLevelName { get; internal set; }
        public static void LoadLevel(string name) => levelToLoad = name;
    }
    public static class Time {
        public static float fixedDeltaTime = 0.02f;
        public static float fixedTime => Engine.frame * fixedDeltaTime;
    }
    public enum KeyCode { A, D, S, W, LeftArrow, RightArrow, UpArrow, DownArrow }
    public static class Input {
        internal static HashSet<KeyCode> down = new HashSet<KeyCode>();
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
    }

    /// <summary>
    /// Fixed at 800 by 600 here, unlike Unity, whose Screen.width and Screen.height are read-only
    /// properties giving the current window size.
    /// </summary>
    public static class Screen { public const int width = 800, height = 600; }
    public class Texture : Object { public int width, height; }
    public class Texture2D : Texture { public Texture2D(int width, int height) { this.width = width; this.height = height; } }
    public class GUIStyleState { public Texture2D background; }
    public class GUIStyle { public GUIStyleState normal = new GUIStyleState(); }
    public struct Rect {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public static class GUI {
        internal static int control, focus = -1;
        static bool selected;
        // A click on a field gives it the keyboard and selects its text; typed text replaces the selection.
        public static string TextField(Rect position, string text, GUIStyle style) {
            if (Clicked(position)) { focus = control; selected = true; }
            if (focus == control++ && Engine.typed != null) {
                text = selected ? Engine.typed : text + Engine.typed;
                selected = false;
                Engine.typed = null;
            }
            Engine.screen.Add("field " + text);
            return text;
        }
        public static bool Button(Rect position, string text, GUIStyle style) {
            Engine.screen.Add("button " + text + style.normal.background.name);
            return Clicked(position);
        }
        public static void DrawTexture(Rect position, Texture image) => Engine.screen.Add("texture " + image.name);
        static bool Clicked(Rect r) => Engine.click is float[] p && p[0] >= r.x && p[0] < r.x + r.width && p[1] >= r.y && p[1] < r.y + r.height;
    }

    public struct Vector3 {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public static Vector3 back => new Vector3(0, 0, -1);
        public static Vector3 left => new Vector3(-1, 0, 0);
        public static Vector3 right => new Vector3(1, 0, 0);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);
        public static bool operator ==(Vector3 a, Vector3 b) => a.x == b.x && a.y == b.y && a.z == b.z;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);
        public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
    }

    public struct Quaternion {
        float y;
        public static Quaternion Euler(Vector3 euler) => new Quaternion { y = euler.y };
        public Vector3 eulerAngles => new Vector3(0, (y % 360 + 360) % 360, 0);
        internal static Quaternion Inverse(Quaternion q) => new Quaternion { y = -q.y };
        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion { y = a.y + b.y };
        public static Vector3 operator *(Quaternion q, Vector3 v) {
            double r = q.y * Math.PI / 180, cos = Math.Cos(r), sin = Math.Sin(r);
            return new Vector3((float)(v.x * cos + v.z * sin), v.y, (float)(v.z * cos - v.x * sin));
        }
    }
}
