// Stand-in for the Unity engine's player loop, and the engine's own driving calls that host/ and
// tests/ use in place of the editor, the scene files and the mouse: register scenes and assets,
// run frames, click, hover, press keys and UI buttons, and describe what the screen shows.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;

namespace UnityEngine {
    public static class Engine {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Behaviour> behaviours = new List<Behaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Object> toDestroy = new List<Object>();
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        internal static long frameCount;
        internal static bool building;
        internal static KeyCode keyDown = KeyCode.None;
        static int sceneToLoad = -1;
        static AsyncOperation loading;
        static GameObject hovered, pointed;

        public static readonly List<string> Errors = new List<string>();
        public static bool QuitRequested { get; internal set; }

        public static void RegisterScene(int buildIndex, Action build) { scenes[buildIndex] = build; }
        public static void RegisterAsset(string path, Object asset) { assets[path] = asset; }

        internal static void Error(string message) {
            Errors.Add(message);
            Console.WriteLine("ERROR " + message);
        }

        // Unity sends its messages by name, whatever their access level.
        internal static object Send(Component c, string message) {
            var key = (c.GetType(), message);
            if (!messages.TryGetValue(key, out var method)) {
                for (var t = c.GetType(); method == null && t != null; t = t.BaseType)
                    method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                messages[key] = method;
            }
            try {
                return method?.Invoke(c, null);
            } catch (TargetInvocationException e) {
                Error(e.InnerException.ToString());
                return null;
            }
        }

        internal static void Enable(Behaviour b) {
            if (!b.awoken) {
                b.awoken = true;
                Send(b, "Awake");
            }
            if (b.enabled && !b.enableCalled && b.gameObject.activeInHierarchy) {
                b.enableCalled = true;
                Send(b, "OnEnable");
            }
        }

        internal static void Disable(Behaviour b) {
            if (!b.enableCalled) return;
            b.enableCalled = false;
            Send(b, "OnDisable");
        }

        static void Wake(GameObject go) {
            foreach (var b in go.components.OfType<Behaviour>().ToList()) if (!b.destroyed && go.activeInHierarchy) Enable(b);
            foreach (var child in go.transform.children.ToList()) if (child.gameObject.activeInHierarchy) Wake(child.gameObject);
        }

        static void Sleep(GameObject go) {
            foreach (var b in go.components.OfType<Behaviour>()) Disable(b);
            foreach (var c in coroutines) if (c.owner.gameObject == go) c.done = true;
            foreach (var child in go.transform.children.ToList()) if (child.gameObject.activeSelf) Sleep(child.gameObject);
        }

        internal static void ActiveChanged(GameObject go, bool wasActive) {
            if (building || wasActive == go.activeInHierarchy) return;
            if (wasActive) Sleep(go); else Wake(go);
        }

        // Clones the whole hierarchy, re-points references into it, and only then wakes the clone.
        internal static T Instantiate<T>(T original, Vector3? position, Quaternion? rotation) where T : Object {
            var source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null) throw new NotSupportedException("Instantiate of " + original?.GetType());
            var map = new Dictionary<Object, Object>();
            var clone = CloneTree(source, map);
            clone.name = source.name + "(Clone)";
            foreach (var pair in map)
                if (pair.Key is Component c && !(c is Transform))
                    CopyFields(c, (Component)pair.Value, map);
            var t = source.transform;
            clone.transform.localPosition = position ?? t.position;
            clone.transform.localRotation = rotation ?? t.rotation;
            clone.transform.localScale = t.localScale;
            if (!building && clone.activeInHierarchy) Wake(clone);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map) {
            var go = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            go.SetActive(source.activeSelf);
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localRotation = source.transform.localRotation;
            go.transform.localScale = source.transform.localScale;
            if (source.transform is RectTransform r) ((RectTransform)go.transform).sizeDelta = r.sizeDelta;
            foreach (var c in source.components.Skip(1)) {
                var copy = (Component)Activator.CreateInstance(c.GetType());
                copy.gameObject = go;
                go.components.Add(copy);
                if (copy is Behaviour b) behaviours.Add(b);
                map[c] = copy;
            }
            foreach (var child in source.transform.children)
                CloneTree(child.gameObject, map).transform.SetParent(go.transform, false);
            return go;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map) {
            if (from is Behaviour b) ((Behaviour)to).enabled = b.enabled;
            // Every instance field declared below Behaviour or Component is copied, private and
            // non-serialized ones included, unlike Unity's Instantiate, which copies only the
            // fields it serializes: public ones and those marked SerializeField.
            for (var type = from.GetType(); type != typeof(Behaviour) && type != typeof(Component); type = type.BaseType)
                foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    f.SetValue(to, Remap(f.GetValue(from), map));
        }

        static object Remap(object value, Dictionary<Object, Object> map) {
            switch (value) {
                case Object o: return map.TryGetValue(o, out var mapped) ? mapped : o;
                case Array a:
                    var array = (Array)a.Clone();
                    if (typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
                        for (int i = 0; i < a.Length; i++) array.SetValue(Remap(a.GetValue(i), map), i);
                    return array;
                case IList list when value.GetType().IsGenericType && typeof(Object).IsAssignableFrom(value.GetType().GetGenericArguments()[0]):
                    var copy = (IList)Activator.CreateInstance(value.GetType());
                    foreach (var item in list) copy.Add(Remap(item, map));
                    return copy;
                case Events.UnityEvent e: return e.Remap(target => Remap(target, map));
                // Other values come back as the same instance, lists of non-Object elements
                // included, so the clone shares them with the original; Unity's Instantiate gives
                // the clone its own copies of serialized lists and classes.
                default: return value;
            }
        }

        internal static void DestroyNow(Object obj) {
            if (obj.destroyed) return;
            if (obj is GameObject go) {
                if (go.activeInHierarchy) Sleep(go);
                foreach (var child in go.transform.children.ToList()) DestroyNow(child.gameObject);
                foreach (var c in go.components.ToList()) DestroyNow(c);
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                roots.Remove(go);
            } else if (obj is Component c) {
                if (c is Behaviour b) {
                    Disable(b);
                    foreach (var co in coroutines) if (co.owner == b) co.done = true;
                    if (b.awoken) Send(b, "OnDestroy");
                    behaviours.Remove(b);
                }
                c.gameObject.components.Remove(c);
            }
            obj.destroyed = true;
        }

        public static void LoadScene(int buildIndex) { SceneManagement.SceneManager.LoadScene(buildIndex); }

        internal static AsyncOperation RequestScene(int buildIndex) {
            sceneToLoad = buildIndex;
            return loading = new AsyncOperation();
        }

        static void BuildScene(int buildIndex) {
            foreach (var root in roots.ToList()) if (!root.dontDestroyOnLoad) DestroyNow(root);
            hovered = pointed = null;
            var before = new HashSet<GameObject>(roots);
            building = true;
            try { scenes[buildIndex](); } finally { building = false; }
            foreach (var root in roots.ToList()) if (!before.Contains(root) && root.activeInHierarchy) Wake(root);
        }

        // One frame: Start, Update, coroutines, audio, then destruction and scene loading.
        public static void Frame() {
            // Each frame sends only Start and Update, not FixedUpdate or LateUpdate, which Unity's
            // player loop also sends, and every frame lasts exactly Time.deltaTime.
            frameCount++;
            Time.timeAsDouble = frameCount * (double)Time.deltaTime;
            foreach (var b in behaviours.ToList())
                if (b is MonoBehaviour && !b.destroyed && b.awoken && !b.started && b.isActiveAndEnabled) {
                    b.started = true;
                    if (Send(b, "Start") is IEnumerator routine) ((MonoBehaviour)b).StartCoroutine(routine);
                }
            foreach (var b in behaviours.ToList())
                if (b is MonoBehaviour && !b.destroyed && b.started && b.isActiveAndEnabled) Send(b, "Update");
            foreach (var c in coroutines.ToList()) {
                bool ready;
                try { ready = !c.done && c.Ready(); } catch (Exception e) { c.done = true; Error(e.ToString()); continue; }
                if (ready) c.Step();
            }
            coroutines.RemoveAll(c => c.done);
            foreach (var source in behaviours.OfType<AudioSource>()) source.Advance(Time.deltaTime);
            foreach (var obj in toDestroy.ToList()) DestroyNow(obj);
            toDestroy.Clear();
            if (sceneToLoad >= 0) {
                int index = sceneToLoad;
                sceneToLoad = -1;
                BuildScene(index);
                loading.isDone = true;
            }
            keyDown = KeyCode.None;
        }

        public static void RunFrames(int count) { for (int i = 0; i < count; i++) Frame(); }
        public static void RunSeconds(float seconds) => RunFrames(Mathf.Max(1, Mathf.RoundToInt(seconds / Time.deltaTime)));

        // Input: the key counts as pressed during the next frame.
        public static void PressKey(KeyCode key) { keyDown = key; }

        static IEnumerable<GameObject> All() => roots.ToList().SelectMany(r => r.GetComponentsInChildren<Transform>()).Select(t => t.gameObject);

        // The mouse moves to a world point: exit and enter go to the object of the topmost collider.
        public static void Hover(Vector2 point) {
            // Only enabled PolygonCollider2D components are hit, and the one with the smallest z
            // counts as topmost, whereas Unity sends mouse messages for any collider it finds
            // under the pointer through a camera ray.
            var target = behaviours.OfType<PolygonCollider2D>().Where(c => c.isActiveAndEnabled && c.OverlapPoint(point))
                .OrderBy(c => c.transform.position.z).FirstOrDefault()?.gameObject;
            if (target == hovered) return;
            if (hovered) SendToAll(hovered, "OnMouseExit");
            hovered = target;
            if (target) SendToAll(target, "OnMouseEnter");
        }

        public static void Click(Vector2 point) {
            Hover(point);
            if (hovered) SendToAll(hovered, "OnMouseDown");
        }

        static void SendToAll(GameObject go, string message) {
            foreach (var b in go.components.OfType<MonoBehaviour>().ToList()) Send(b, message);
        }

        // UI objects are found by name, or by the text they show.
        static GameObject FindUI(string name) => All().Where(g => g.activeInHierarchy).FirstOrDefault(g => g.name == name)
            ?? All().Where(g => g.activeInHierarchy).FirstOrDefault(g => g.GetComponent<Button>() != null && g.GetComponentInChildren<TMP_Text>()?.text == name);

        public static bool Point(string name) {
            var target = FindUI(name);
            if (target == null) return false;
            if (target == pointed) return true;
            // Enter and exit reach only the handlers on the named object itself, each with an
            // empty PointerEventData, whereas Unity's event system finds the target by raycasting
            // the UI and also sends enter and exit to its parents.
            if (pointed) foreach (var h in pointed.GetComponents<IPointerExitHandler>()) if (((Behaviour)h).isActiveAndEnabled) h.OnPointerExit(new PointerEventData());
            pointed = target;
            foreach (var h in target.GetComponents<IPointerEnterHandler>()) if (((Behaviour)h).isActiveAndEnabled) h.OnPointerEnter(new PointerEventData());
            return true;
        }

        // Clicks the button only when it, and every canvas group above it, takes input.
        public static bool Press(string name) {
            if (!Point(name)) return false;
            var button = pointed.GetComponent<Button>();
            if (button == null || !button.isActiveAndEnabled || !button.interactable) return false;
            for (var t = button.transform; t != null; t = t.parent) {
                var group = t.GetComponent<CanvasGroup>();
                if (group != null && !group.interactable) return false;
            }
            button.onClick.Invoke();
            return true;
        }

        // One line per active object that shows something.
        public static string Describe() {
            var text = new StringBuilder();
            foreach (var go in All()) {
                if (!go.activeInHierarchy) continue;
                var scale = go.transform.lossyScale;
                if (scale.x == 0 || scale.y == 0) continue;
                float alpha = 1;
                for (var t = go.transform; t != null; t = t.parent) alpha *= t.GetComponent<CanvasGroup>()?.alpha ?? 1;
                var shows = new List<string>();
                foreach (var c in go.components) {
                    if (c is Behaviour b && !b.enabled) continue;
                    switch (c) {
                        case Renderer r when r.sharedMaterial != null: shows.Add($"{r.sharedMaterial.name} {r.sharedMaterial.color}"); break;
                        case TMP_Text t when alpha > 0: shows.Add($"\"{t.text}\" {t.color}"); break;
                        case Image i when alpha > 0: shows.Add($"image {i.color}"); break;
                        case Button button when alpha > 0: shows.Add(button.interactable ? "button" : "button (off)"); break;
                        case CanvasGroup g: shows.Add($"alpha {g.alpha:0.##}"); break;
                    }
                }
                if (shows.Count == 0) continue;
                var p = go.transform.position;
                text.Append(string.Format(CultureInfo.InvariantCulture, "{0} at ({1:0.##}, {2:0.##})", Path(go), p.x, p.y));
                if (Mathf.Abs(scale.x - 1) > 0.01f) text.Append(string.Format(CultureInfo.InvariantCulture, " scale {0:0.##}", scale.x));
                text.Append(": ").AppendLine(string.Join(", ", shows));
            }
            return text.ToString();
        }

        static string Path(GameObject go) => go.transform.parent == null ? go.name : Path(go.transform.parent.gameObject) + "/" + go.name;
    }
}
