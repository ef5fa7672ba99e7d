// Stand-in for the Triangle library: the graph to triangulate, an outer loop and one hole in it.
using System.Collections.Generic;
using UnityEngine;

public class PSLG {
    internal List<Vector2> loop = new List<Vector2>(), hole = new List<Vector2>();

    public void AddVertexLoop(List<Vector2> vertices) {
        loop = new List<Vector2>(vertices);
    }

    public void AddHole(List<Vector2> vertices) {
        hole = new List<Vector2>(vertices);
    }
}
