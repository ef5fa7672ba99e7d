/*
 * Makes a TextMeshPro text shake. Every 0.1 s each visible character is scaled by a random factor
 * around the midpoint of its quad, then each line is turned by its own small random angle around
 * the line's center. A coroutine started in Start builds the new positions in copyOfVertices from
 * textInfo's vertices and writes that copy to the meshes. Because textInfo's vertices are only
 * ever read, the jitter does not build up over time. The text-changed handler registered in
 * OnEnable sets hasTextChanged, which makes the loop resize its buffers to the current mesh
 * layout.
 */
using System.Collections;
using UnityEngine;

namespace TMPro.Examples {
    public class VertexShakeB : MonoBehaviour {
        private TMP_Text m_TextComponent;
        private bool hasTextChanged;
        public float AngleMultiplier = 1.0f;
        public float SpeedMultiplier = 1.0f;
        public float CurveScale = 1.0f;
        void Awake() {
            m_TextComponent = GetComponent<TMP_Text>();
        }
        void OnEnable() {
            // Paired with the removal in OnDisable, so a disabled component stops receiving the
            // event.
            TMPro_EventManager.TEXT_CHANGED_EVENT.Add(ON_TEXT_CHANGED);
        }
        void OnDisable() {
            TMPro_EventManager.TEXT_CHANGED_EVENT.Remove(ON_TEXT_CHANGED);
        }
        void Start() {
            StartCoroutine(AnimateVertexColors());
        }
        void ON_TEXT_CHANGED(UnityEngine.Object obj) {
            if (obj = m_TextComponent)
                hasTextChanged = true;
        }
        IEnumerator AnimateVertexColors() {
            // Forces a mesh build so textInfo is filled before the first read.
            m_TextComponent.ForceMeshUpdate();
            TMP_TextInfo textInfo = m_TextComponent.textInfo;
            Vector3[][] copyOfVertices = new Vector3[0][];
            // Starts true so the buffers are sized on the first pass.
            hasTextChanged = true;
            while (true) {
                if (hasTextChanged) {
                    // The outer array only grows; each inner array is rebuilt to match its mesh's
                    // current vertex count.
                    if (copyOfVertices.Length < textInfo.meshInfo.Length)
                        copyOfVertices = new Vector3[textInfo.meshInfo.Length][];
                    for (int i = 0; i < textInfo.meshInfo.Length; i++) {
                        int length = textInfo.meshInfo[i].vertices.Length;
                        copyOfVertices[i] = new Vector3[length];
                    }
                    hasTextChanged = false;
                }
                int characterCount = textInfo.characterCount;
                // With no characters, the loop waits 0.25 s and checks again without touching the
                // meshes.
                if (characterCount == 0) {
                    yield return new WaitForSeconds(0.25f);
                    continue;
                }
                int lineCount = textInfo.lineCount;
                for (int i = 0; i < lineCount; i++) {
                    int firstCharacterIndex = textInfo.lineInfo[i].firstCharacterIndex;
                    int lastCharacterIndex = textInfo.lineInfo[i].lastCharacterIndex;
                    // Midpoint of the first character's bottom-left corner and the last
                    // character's top-right corner: the center of the line's box, which the line
                    // rotates around.
                    Vector3 vectorCenter = (textInfo.characterInfo[firstCharacterIndex].bottomLeft + textInfo.characterInfo[lastCharacterIndex].topRight) / 2f;
                    // One angle per line per pass, in degrees between -0.25 and 0.25, so all
                    // characters of a line turn together.
                    Quaternion rotAngle = Quaternion.Euler(0f, 0f, Random.Range(-0.25f, 0.25f));
                    for (int j = firstCharacterIndex; j <= lastCharacterIndex; j++) {
                        if (!textInfo.characterInfo[j].isVisible)
                            continue;
                        int materialIndex = textInfo.characterInfo[j].materialReferenceIndex;
                        // Each character owns four consecutive vertices, starting at vertexIndex,
                        // in the mesh of its material.
                        int vertexIndex = textInfo.characterInfo[j].vertexIndex;
                        Vector3[] sourceVertices = textInfo.meshInfo[materialIndex].vertices;
                        // Vertices 0 and 2 are diagonal corners of the character quad, so this
                        // point is the quad's center and serves as the pivot for the scale.
                        Vector3 charMidBasline = (sourceVertices[vertexIndex + 0] + sourceVertices[vertexIndex + 2]) / 2;
                        // Shifts the quad so it is relative to its own center, letting the matrix
                        // scale it in place.
                        copyOfVertices[materialIndex][vertexIndex + 0] = (sourceVertices[vertexIndex + 0] - charMidBasline);
                        copyOfVertices[materialIndex][vertexIndex + 1] = (sourceVertices[vertexIndex + 1] - charMidBasline);
                        copyOfVertices[materialIndex][vertexIndex + 2] = (sourceVertices[vertexIndex + 2] - charMidBasline);
                        copyOfVertices[materialIndex][vertexIndex + 3] = (sourceVertices[vertexIndex + 3] - charMidBasline);
                        // A factor between 0.95 and 1.05, picked for each character separately.
                        float randomScale = Random.Range(0.95f, 1.05f);
                        Matrix4x4 matrix = Matrix4x4.TRS(Vector3.one, Quaternion.identity, Vector3.one * randomScale);
                        copyOfVertices[materialIndex][vertexIndex + 0] = matrix.MultiplyPoint3x4(copyOfVertices[materialIndex][vertexIndex + 0]);
                        copyOfVertices[materialIndex][vertexIndex + 1] = matrix.MultiplyPoint3x4(copyOfVertices[materialIndex][vertexIndex + 1]);
                        copyOfVertices[materialIndex][vertexIndex + 2] = matrix.MultiplyPoint3x4(copyOfVertices[materialIndex][vertexIndex + 2]);
                        copyOfVertices[materialIndex][vertexIndex + 3] = matrix.MultiplyPoint3x4(copyOfVertices[materialIndex][vertexIndex + 3]);
                        copyOfVertices[materialIndex][vertexIndex + 0] += charMidBasline;
                        copyOfVertices[materialIndex][vertexIndex + 1] += charMidBasline;
                        copyOfVertices[materialIndex][vertexIndex + 2] += charMidBasline;
                        copyOfVertices[materialIndex][vertexIndex + 3] += charMidBasline;
                        // Moves into line-center coordinates so the rotation turns the whole line
                        // about vectorCenter; the later additions move it back.
                        copyOfVertices[materialIndex][vertexIndex + 0] -= vectorCenter;
                        copyOfVertices[materialIndex][vertexIndex + 1] -= vectorCenter;
                        copyOfVertices[materialIndex][vertexIndex + 2] -= vectorCenter;
                        copyOfVertices[materialIndex][vertexIndex + 3] -= vectorCenter;
                        matrix = Matrix4x4.TRS(Vector3.one, rotAngle, Vector3.one);
                        copyOfVertices[materialIndex][vertexIndex + 0] = matrix.MultiplyPoint3x4(copyOfVertices[materialIndex][vertexIndex + 0]);
                        copyOfVertices[materialIndex][vertexIndex + 1] = matrix.MultiplyPoint3x4(copyOfVertices[materialIndex][vertexIndex + 1]);
                        copyOfVertices[materialIndex][vertexIndex + 2] = matrix.MultiplyPoint3x4(copyOfVertices[materialIndex][vertexIndex + 2]);
                        copyOfVertices[materialIndex][vertexIndex + 3] = matrix.MultiplyPoint3x4(copyOfVertices[materialIndex][vertexIndex + 3]);
                        copyOfVertices[materialIndex][vertexIndex + 0] += vectorCenter;
                        copyOfVertices[materialIndex][vertexIndex + 1] += vectorCenter;
                        copyOfVertices[materialIndex][vertexIndex + 2] += vectorCenter;
                        copyOfVertices[materialIndex][vertexIndex + 3] += vectorCenter;
                    }
                }
                for (int i = 0; i < textInfo.meshInfo.Length; i++) {
                    // Each material's copy goes to its mesh, and UpdateGeometry sends it to the
                    // renderer under that material index.
                    textInfo.meshInfo[i].mesh.vertices = copyOfVertices[i];
                    m_TextComponent.UpdateGeometry(textInfo.meshInfo[i].mesh, i);
                }
                // Waiting 0.1 s gives about ten shakes per second; the loop never exits on its
                // own.
                yield return new WaitForSeconds(0.1f);
            }
        }
    }
}
