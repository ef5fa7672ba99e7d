/*
 * Benchmark spawner that creates NumberOfNPC yellow "@" labels at the origin during Start, stacked
 * on one another. A SpawnType of 0 builds them with TextMeshPro; any other value uses legacy
 * TextMesh with TheFont. Rendering cost of the two text systems can then be compared.
 */
using UnityEngine;

namespace TMPro.Examples
{
    public class Benchmark03 : MonoBehaviour
    {
        public int SpawnType = 0;
        public int NumberOfNPC= 12;
        public Font TheFont;

        void Awake()
        {
        }


        void Start()
        {
            for (int i = 0; i < NumberOfNPC; i++)
            {
                // Only 0 selects TextMeshPro; every other value falls through to TextMesh.
                if (SpawnType == 0)
                {
                    GameObject go = new GameObject();
                    go.transform.position = new Vector3(0, 0, 0);

                    TextMeshPro text = go.AddComponent<TextMeshPro>();
                    text.alignment = TextAlignmentOptions.Center;
                    text.fontSize = 96;
                    text.text = "@";
                    text.color = new Color32(255, 255, 0, 255);
                }
                else
                {
                    GameObject go = new GameObject();
                    go.transform.position = new Vector3(0, 0, 0);

                    TextMesh textMesh = go.AddComponent<TextMesh>();
                    // TextMesh draws with its font's material, so the renderer gets TheFont's
                    // material to match the assigned font.
                    textMesh.GetComponent<Renderer>().sharedMaterial = TheFont.material;
                    textMesh.font = TheFont;
                    textMesh.anchor = TextAnchor.MiddleCenter;
                    textMesh.fontSize = 96;
                    textMesh.color = new Color32(255, 255, 0, 255);
                    textMesh.text = "@";
                }
            }
        }
    }
}
