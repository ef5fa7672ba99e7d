// Stand-in for the Unity engine's small services: Debug, Input, Time, Application, JsonUtility,
// Resources, SceneManager, UnityEvent and the script attributes. Only the members the game calls.
using System;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine {
    public static class Debug {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public enum KeyCode { None, Escape }

    public static class Input {
        public static bool GetKeyDown(KeyCode key) => key == Engine.keyDown;
    }

    public static class Time {
        /// <summary>
        /// Each frame lasts exactly 0.02 seconds, unlike Unity's measured frame time.
        /// </summary>
        public static float deltaTime => 0.02f;
        public static float time => (float)timeAsDouble;
        public static double timeAsDouble { get; internal set; }
    }

    public static class Application {
        public static void Quit() { Engine.QuitRequested = true; }

        public static string persistentDataPath {
            get {
                // Unlike Unity, which derives this path from the company and product names, it
                // comes from GAME_DATA_PATH or a Game folder under local application data.
                var path = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Game");
                Directory.CreateDirectory(path);
                return path;
            }
        }
    }

    public static class JsonUtility {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
        /// <summary>
        /// System.Text.Json with IncludeFields writes public fields and public properties but not
        /// private SerializeField fields, unlike Unity's JsonUtility, which writes public and
        /// SerializeField fields and no properties.
        /// </summary>
        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
    }

    public static class Resources {
        public static T Load<T>(string path) where T : Object => Engine.assets.TryGetValue(path, out var asset) ? asset as T : null;
        public static T[] LoadAll<T>(string path) where T : Object =>
            Engine.assets.Where(a => a.Key.StartsWith(path + "/")).Select(a => a.Value).OfType<T>().ToArray();
    }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public abstract class PropertyAttribute : Attribute { }
    public class RangeAttribute : PropertyAttribute { public RangeAttribute(float min, float max) { } }
    public class HeaderAttribute : PropertyAttribute { public HeaderAttribute(string header) { } }
    public class SpaceAttribute : PropertyAttribute { }
    public class TooltipAttribute : PropertyAttribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Class)] public class SelectionBaseAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
    [AttributeUsage(AttributeTargets.Class)] public class CreateAssetMenuAttribute : Attribute { public string menuName; }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute {
        public Type m_Type0, m_Type1, m_Type2;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }
}

namespace UnityEngine.SceneManagement {
    public static class SceneManager {
        // The scene changes at the end of the frame.
        public static void LoadScene(int sceneBuildIndex) { Engine.RequestScene(sceneBuildIndex); }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) => Engine.RequestScene(sceneBuildIndex);
    }
}

namespace UnityEngine.Events {
    public delegate void UnityAction();

    public class UnityEvent {
        UnityAction listeners;
        public void AddListener(UnityAction call) { listeners += call; }
        public void Invoke() { listeners?.Invoke(); }

        // A clone's event calls the clone's own objects where the original called its own.
        internal UnityEvent Remap(Func<object, object> remap) {
            var copy = (UnityEvent)MemberwiseClone();
            copy.listeners = null;
            if (listeners != null)
                foreach (var call in listeners.GetInvocationList())
                    copy.listeners += call.Target is Object target
                        ? (UnityAction)Delegate.CreateDelegate(typeof(UnityAction), remap(target), call.Method)
                        : (UnityAction)call;
            return copy;
        }
    }
}
