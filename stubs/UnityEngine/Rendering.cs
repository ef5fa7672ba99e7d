// Stand-in for the Unity engine's renderer: nothing is drawn; renderers, materials, meshes,
// sprites, fonts and the camera keep their state so the game can read it back and the screen can
// be described.
using System.Collections.Generic;

namespace UnityEngine {
    public class Shader : Object {
        /// <summary>
        /// Any name gives a new shader here; Unity returns null when no shader of that name is
        /// found.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        public Shader shader;

        public Material(Shader shader) { this.shader = shader; name = shader?.name; }
        public Material(Material source) {
            shader = source.shader;
            name = source.name;
            floats = new Dictionary<string, float>(source.floats);
            colors = new Dictionary<string, Color>(source.colors);
        }
        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public void SetFloat(string property, float value) { floats[property] = value; }
        public float GetFloat(string property) => floats.TryGetValue(property, out var v) ? v : 0;
        public void SetColor(string property, Color value) { colors[property] = value; }
        public Color GetColor(string property) => colors.TryGetValue(property, out var c) ? c : Color.clear;

        public void Lerp(Material start, Material end, float t) {
            foreach (var p in start.floats.Keys) if (end.floats.ContainsKey(p)) floats[p] = Mathf.Lerp(start.floats[p], end.floats[p], t);
            foreach (var p in start.colors.Keys) if (end.colors.ContainsKey(p)) colors[p] = Color.Lerp(start.colors[p], end.colors[p], t);
        }
    }

    public class Renderer : Behaviour {
        Material material_;
        bool ownsMaterial;
        public Material sharedMaterial { get => material_; set { material_ = value; ownsMaterial = false; } }

        // The first read after a shared material is set gives this renderer its own copy.
        public Material material {
            get {
                if (!ownsMaterial && material_ != null) {
                    material_ = new Material(material_);
                    ownsMaterial = true;
                }
                return material_;
            }
            set => sharedMaterial = value;
        }
    }

    public class MeshRenderer : Renderer { }

    public class MeshFilter : Component {
        public Mesh mesh;
    }

    public class SpriteRenderer : Renderer {
        public Sprite sprite;
        public int sortingOrder;
        public string sortingLayerName = "Default";
    }

    public class LineRenderer : Renderer {
        Vector3[] positions = new Vector3[0];
        public float widthMultiplier = 1;
        public int positionCount {
            get => positions.Length;
            set => System.Array.Resize(ref positions, value);
        }
        public void SetPosition(int index, Vector3 position) { positions[index] = position; }
        public void SetPositions(Vector3[] newPositions) { positions = (Vector3[])newPositions.Clone(); }
        public Vector3 GetPosition(int index) => positions[index];
    }

    public class Mesh : Object {
        public Vector3[] vertices = new Vector3[0];
        public Vector3[] normals = new Vector3[0];
        public Vector2[] uv = new Vector2[0];
        public int[] triangles = new int[0];
    }

    public class Texture2D : Object {
        public int width, height;
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Sprite : Object {
        public Rect rect;
        public Bounds bounds;
        /// <summary>
        /// The bounds are centred on the origin whatever the pivot, and the texture is ignored; in
        /// Unity the pivot shifts the centre of the bounds.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100) => new Sprite {
            rect = rect,
            bounds = new Bounds(Vector3.zero, new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0))
        };
    }

    public class Camera : Behaviour {
        public float aspect = 16f / 9f;
        public static Camera main {
            get {
                // Picks the first active, enabled camera; Unity's Camera.main is the first enabled
                // camera tagged MainCamera.
                foreach (var b in Engine.behaviours) if (b is Camera c && !c.destroyed && c.isActiveAndEnabled) return c;
                return null;
            }
        }
    }

    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

    public class Font : Object {
        public Material material;
        public readonly List<string> requested = new List<string>();
        /// <summary>
        /// Only records the string; Unity also renders the glyphs into the font texture.
        /// </summary>
        public void RequestCharactersInTexture(string characters, int size, FontStyle style) {
            requested.Add(characters);
        }
    }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    [RequireComponent(typeof(MeshRenderer))]
    public class TextMesh : Component {
        public string text;
        public Font font;
        public TextAnchor anchor;
        public int fontSize;
        public Color color = Color.white;
    }
}
