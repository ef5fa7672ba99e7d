/*
 * Draws a cross from two copies of the line prefab parented here, each spanning twice the radius
 * and turned +45 or −45 degrees about z.
 */
using UnityEngine;
/// <summary>
/// should be named cross out, this is that little X that draws
/// </summary>
public class DestroySign : MonoBehaviour
{
    public GameObject linePrefab;

    private float thickness;
    private float radius;
    private Material material;

    private void Start()
    {
        transform.localPosition = Vector3.back * .1f;
        transform.localScale = Vector3.one;
    }

    private void MakeShape()
    {
        var lineA = Instantiate(linePrefab).GetComponent<Line>();
        var lineB = Instantiate(linePrefab).GetComponent<Line>();

        MakeLine(lineA);
        MakeLine(lineB);

        lineA.transform.localRotation = Quaternion.Euler(45 * Vector3.forward);
        lineB.transform.localRotation = Quaternion.Euler(-45 * Vector3.forward);
    }

    private void MakeLine(Line line)
    {
        line.transform.parent = transform;
        // The line runs from -radius to +radius, so radius 0.5 gives an arm 1 unit long.
        line.Draw(Vector2.left * radius, Vector2.right * radius, thickness, material);
    }

    /// <summary>
    /// The fields must be set before MakeShape because MakeLine reads them. Each call adds two more
    /// lines rather than replacing earlier ones.
    /// </summary>
    public void Draw(float t, float l, Material mat)
    {
        material = mat;
        thickness = t;
        radius = l;

        MakeShape();
    }
}
