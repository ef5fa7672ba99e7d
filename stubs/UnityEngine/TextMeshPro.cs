// Stand-in for TextMesh Pro: texts that keep their string and colour and, when asked, lay out one
// quad (4 vertices) per visible character, lines split at '\n'.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TMPro {
    public enum TextAlignmentOptions { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

    public struct TMP_CharacterInfo {
        public char character;
        public bool isVisible;
        public int materialReferenceIndex, vertexIndex;
        public Vector3 bottomLeft, topRight;
    }

    public struct TMP_LineInfo {
        public int firstCharacterIndex, lastCharacterIndex;
    }

    public struct TMP_MeshInfo {
        public Mesh mesh;
        public Vector3[] vertices;
    }

    public class TMP_TextInfo {
        public int characterCount, lineCount;
        public TMP_CharacterInfo[] characterInfo = new TMP_CharacterInfo[0];
        public TMP_LineInfo[] lineInfo = new TMP_LineInfo[0];
        public TMP_MeshInfo[] meshInfo = new TMP_MeshInfo[0];
    }

    public class TMP_Text : UnityEngine.UI.Graphic {
        string text_;
        public float fontSize = 36;
        public TextAlignmentOptions alignment;
        public TMP_TextInfo textInfo { get; } = new TMP_TextInfo();

        public string text {
            get => text_;
            set {
                if (value == text_) return;
                text_ = value;
                // The event fires as soon as the text is set; TextMesh Pro raises it after it
                // regenerates the mesh.
                TMPro_EventManager.TEXT_CHANGED_EVENT.Call(this);
            }
        }

        public void ForceMeshUpdate() {
            string s = text_ ?? "";
            var chars = new TMP_CharacterInfo[s.Length];
            var lines = new List<TMP_LineInfo> { new TMP_LineInfo() };
            var vertices = new List<Vector3>();
            // Every glyph is a box fontSize / 10 high and half as wide, laid left to right from
            // the origin. Alignment and font are ignored, unlike TextMesh Pro, which uses the
            // font's metrics. At fontSize 36, each box is 3.6 by 1.8.
            float size = fontSize / 10, x = 0, y = 0;
            for (int i = 0; i < s.Length; i++) {
                var info = new TMP_CharacterInfo { character = s[i], isVisible = !char.IsWhiteSpace(s[i]) };
                info.bottomLeft = new Vector3(x, y - size);
                info.topRight = new Vector3(x + size / 2, y);
                if (info.isVisible) {
                    info.vertexIndex = vertices.Count;
                    vertices.Add(info.bottomLeft);
                    vertices.Add(new Vector3(x, y));
                    vertices.Add(info.topRight);
                    vertices.Add(new Vector3(x + size / 2, y - size));
                }
                chars[i] = info;
                var line = lines[lines.Count - 1];
                line.lastCharacterIndex = i;
                lines[lines.Count - 1] = line;
                x += size / 2;
                if (s[i] == '\n' && i + 1 < s.Length) {
                    x = 0;
                    y -= size;
                    lines.Add(new TMP_LineInfo { firstCharacterIndex = i + 1, lastCharacterIndex = i + 1 });
                }
            }
            textInfo.characterCount = s.Length;
            textInfo.characterInfo = chars;
            textInfo.lineCount = s.Length == 0 ? 0 : lines.Count;
            textInfo.lineInfo = lines.ToArray();
            var mesh = new Mesh { vertices = vertices.ToArray() };
            textInfo.meshInfo = new[] { new TMP_MeshInfo { mesh = mesh, vertices = mesh.vertices } };
        }

        public void UpdateGeometry(Mesh mesh, int index) {
            textInfo.meshInfo[index].mesh = mesh;
        }
    }

    public class TextMeshPro : TMP_Text { }
    public class TextMeshProUGUI : TMP_Text { }

    public class FastAction<A> {
        readonly List<Action<A>> actions = new List<Action<A>>();
        public void Add(Action<A> action) { actions.Add(action); }
        public void Remove(Action<A> action) { actions.Remove(action); }
        public void Call(A argument) { foreach (var action in actions.ToArray()) action(argument); }
    }

    public static class TMPro_EventManager {
        public static readonly FastAction<UnityEngine.Object> TEXT_CHANGED_EVENT = new FastAction<UnityEngine.Object>();
    }
}
