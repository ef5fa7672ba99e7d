// Stand-in for the Unity engine's object model: Object, GameObject, Component, Transform,
// RectTransform, Behaviour, MonoBehaviour (life cycle and coroutines) and ScriptableObject.
// Only the members the game calls; Engine.cs runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
    public enum HideFlags { None = 0, DontSave = 52 }

    public class Object {
        string objectName;
        internal bool destroyed;
        public HideFlags hideFlags;

        public virtual string name { get => objectName; set => objectName = value; }

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object o) => o is Object other ? this == other : o == null && IsNull(this);
        public override int GetHashCode() => base.GetHashCode();
        /// <summary>
        /// Gives only the name here; Unity's Object.ToString puts the type in parentheses after the
        /// name, so text built from objects reads differently from the engine's.
        /// </summary>
        public override string ToString() => name;

        public static T Instantiate<T>(T original) where T : Object => Engine.Instantiate(original, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            Engine.Instantiate(original, position, rotation);
        public static void Destroy(Object obj) { if (obj) Engine.toDestroy.Add(obj); }
        public static void DontDestroyOnLoad(Object target) {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.dontDestroyOnLoad = true;
        }
    }

    public sealed class GameObject : Object {
        internal readonly List<Component> components = new List<Component>();
        internal bool dontDestroyOnLoad;
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; internal set; }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] components) {
            this.name = name;
            var t = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            t.gameObject = this;
            transform = t;
            this.components.Add(t);
            Engine.roots.Add(this);
            foreach (var type in components) if (type != typeof(RectTransform)) AddComponent(type);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type) {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var needed in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
                    if (needed != null && GetComponent(needed) == null) AddComponent(needed);
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            if (c is Behaviour b) {
                Engine.behaviours.Add(b);
                if (!Engine.building && activeInHierarchy) Engine.Enable(b);
            }
            return c;
        }

        internal Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
        public T[] GetComponentsInChildren<T>() => Walk(this).SelectMany(g => g.components.OfType<T>()).ToArray();
        static IEnumerable<GameObject> Walk(GameObject g) =>
            new[] { g }.Concat(g.transform.children.Where(c => c.gameObject.activeSelf).SelectMany(c => Walk(c.gameObject)));

        public void SetActive(bool value) {
            if (value == activeSelf) return;
            bool was = activeInHierarchy;
            activeSelf = value;
            Engine.ActiveChanged(this, was);
        }
    }

    public class Component : Object {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
        public T GetComponentInParent<T>() => GetComponent<T>() ?? (transform.parent == null ? default : transform.parent.GetComponentInParent<T>());
    }

    public class Transform : Component {
        Vector3 position_, scale_ = Vector3.one;
        Quaternion rotation_ = Quaternion.identity;
        Transform parent_;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get => position_; set => position_ = value; }
        public Quaternion localRotation { get => rotation_; set => rotation_ = value; }
        public Vector3 localScale { get => scale_; set => scale_ = value; }
        public Vector3 lossyScale => parent_ == null ? scale_ : Vector3.Scale(parent_.lossyScale, scale_);
        public Transform root => parent_ == null ? this : parent_.root;

        public Vector3 position {
            get => parent_ == null ? position_ : parent_.TransformPoint(position_);
            set => position_ = parent_ == null ? value : parent_.InverseTransformPoint(value);
        }
        public Quaternion rotation {
            get => parent_ == null ? rotation_ : parent_.rotation * rotation_;
            set => rotation_ = parent_ == null ? value : Quaternion.Inverse(parent_.rotation) * value;
        }

        public Vector3 TransformPoint(Vector3 p) {
            Vector3 q = position_ + rotation_ * Vector3.Scale(scale_, p);
            return parent_ == null ? q : parent_.TransformPoint(q);
        }
        public Vector3 InverseTransformPoint(Vector3 p) {
            Vector3 q = parent_ == null ? p : parent_.InverseTransformPoint(p);
            return Divide(Quaternion.Inverse(rotation_) * (q - position_), scale_);
        }
        public Vector3 TransformVector(Vector3 v) {
            Vector3 q = rotation_ * Vector3.Scale(scale_, v);
            return parent_ == null ? q : parent_.TransformVector(q);
        }
        public Vector3 TransformDirection(Vector3 d) => rotation * d;
        public Vector3 InverseTransformDirection(Vector3 d) => Quaternion.Inverse(rotation) * d;
        static Vector3 Divide(Vector3 v, Vector3 s) =>
            new Vector3(s.x == 0 ? 0 : v.x / s.x, s.y == 0 ? 0 : v.y / s.y, s.z == 0 ? 0 : v.z / s.z);

        public Transform parent { get => parent_; set => SetParent(value, true); }

        public void SetParent(Transform p, bool worldPositionStays = true) {
            if (p == parent_) return;
            bool was = gameObject.activeInHierarchy;
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            if (parent_ != null) parent_.children.Remove(this); else Engine.roots.Remove(gameObject);
            parent_ = p;
            if (p != null) p.children.Add(this); else Engine.roots.Add(gameObject);
            if (worldPositionStays) {
                position = pos;
                rotation = rot;
                scale_ = p == null ? scale : Divide(scale, p.lossyScale);
            }
            Engine.ActiveChanged(gameObject, was);
        }
    }

    public class RectTransform : Transform {
        public Vector2 sizeDelta = new Vector2(100, 100);
        /// <summary>
        /// Here the anchored position is just the local position's x and y; in Unity it is measured
        /// from the anchors' reference point, so the two differ once the anchors aren't centred on
        /// the parent.
        /// </summary>
        public Vector2 anchoredPosition {
            get => localPosition;
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }
        /// <summary>
        /// Always centred on the local origin and as big as sizeDelta, because this stub has no
        /// pivot or anchors; Unity's rect follows the pivot and, with stretched anchors, the
        /// parent's size. For sizeDelta (100, 100) it gives x and y of -50 and a width and height
        /// of 100.
        /// </summary>
        public Rect rect => new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y);
    }

    public class Behaviour : Component {
        bool enabled_ = true;
        internal bool awoken, enableCalled, started;

        public bool enabled {
            get => enabled_;
            set {
                if (value == enabled_) return;
                enabled_ = value;
                if (awoken && gameObject.activeInHierarchy) {
                    if (value) Engine.Enable(this); else Engine.Disable(this);
                }
            }
        }
        public bool isActiveAndEnabled => enabled_ && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour {
        public Coroutine StartCoroutine(IEnumerator routine) {
            if (!gameObject.activeInHierarchy) {
                Engine.Error($"Coroutine couldn't be started because the game object '{name}' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = this, routine = routine };
            Engine.coroutines.Add(c);
            c.Step();
            return c;
        }
        public void StopCoroutine(Coroutine c) { if (c != null) c.done = true; }
        public void StopAllCoroutines() { foreach (var c in Engine.coroutines) if (c.owner == this) c.done = true; }
        public static void print(object message) => Debug.Log(message);
    }

    public class ScriptableObject : Object {
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        long resumeFrame;
        double resumeTime;
        object waitingFor;

        internal bool Ready() {
            if (Engine.frameCount < resumeFrame || Time.timeAsDouble < resumeTime - 1e-6) return false;
            switch (waitingFor) {
                case Coroutine c: return c.done;
                case CustomYieldInstruction y: return !y.keepWaiting;
                case AsyncOperation a: return a.isDone;
                default: return true;
            }
        }

        internal void Step() {
            try {
                if (!routine.MoveNext()) { done = true; return; }
            } catch (Exception e) {
                done = true;
                Engine.Error(e.ToString());
                return;
            }
            waitingFor = routine.Current;
            resumeFrame = Engine.frameCount + 1;
            resumeTime = waitingFor is WaitForSeconds w ? Time.timeAsDouble + w.seconds : 0;
        }
    }

    public sealed class WaitForSeconds : YieldInstruction {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>
    /// Only keepWaiting is kept; Unity's CustomYieldInstruction also implements IEnumerator, which
    /// this one does not.
    /// </summary>
    public abstract class CustomYieldInstruction {
        public abstract bool keepWaiting { get; }
    }

    public sealed class WaitUntil : CustomYieldInstruction {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => !predicate();
    }

    public sealed class WaitWhile : CustomYieldInstruction {
        readonly Func<bool> predicate;
        public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => predicate();
    }

    public class AsyncOperation : YieldInstruction {
        public bool isDone { get; internal set; }
    }
}
