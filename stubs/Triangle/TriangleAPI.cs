// Stand-in for the Triangle library: covers the region between a PSLG's loop and its hole with
// triangles. The hole is bridged into the loop, then the simple polygon so made is ear-clipped.
using System.Collections.Generic;
using UnityEngine;

public class TriangleAPI {
    public Polygon2D Triangulate(PSLG pslg) {
        List<Vector2> v = new List<Vector2>(pslg.loop);
        v.AddRange(pslg.hole);
        List<int> p = Loop(v, 0, pslg.loop.Count, true);
        if(pslg.hole.Count > 0)
            p = Bridge(v, p, Loop(v, pslg.loop.Count, v.Count, false));
        List<int> tris = new List<int>();
        for(int i = 0, misses = 0; p.Count > 2 && misses < p.Count; i %= p.Count) {
            int a = p[(i + p.Count - 1) % p.Count], b = p[i], c = p[(i + 1) % p.Count];
            if(IsEar(v, p, a, b, c)) {
                tris.AddRange(new[] {a, c, b}); // clockwise
                p.RemoveAt(i);
                misses = 0;
            } else {
                i++;
                misses++;
            }
        }
        return new Polygon2D { vertices = v.ToArray(), triangles = tris.ToArray() };
    }

    // Indices from..to-1, counter-clockwise if ccw, else clockwise.
    static List<int> Loop(List<Vector2> v, int from, int to, bool ccw) {
        List<int> l = new List<int>();
        double area = 0;
        for(int i = from; i < to; i++) {
            l.Add(i);
            area += Cross(v[from], v[i], v[i + 1 < to ? i + 1 : from]);
        }
        if(area > 0 != ccw)
            l.Reverse();
        return l;
    }

    // Joins the hole to the loop by the shortest vertex-to-vertex segment that touches no edge.
    static List<int> Bridge(List<Vector2> v, List<int> outer, List<int> hole) {
        int bo = 0, bh = 0;
        double best = double.MaxValue;
        for(int i = 0; i < outer.Count; i++) {
            for(int j = 0; j < hole.Count; j++) {
                double d = (v[outer[i]] - v[hole[j]]).magnitude;
                if(d < best && Clear(v, outer, outer[i], hole[j]) && Clear(v, hole, outer[i], hole[j])) {
                    best = d;
                    bo = i;
                    bh = j;
                }
            }
        }
        List<int> p = outer.GetRange(0, bo + 1);
        for(int k = 0; k <= hole.Count; k++)
            p.Add(hole[(bh + k) % hole.Count]);
        p.AddRange(outer.GetRange(bo, outer.Count - bo));
        return p;
    }

    static bool Clear(List<Vector2> v, List<int> loop, int p, int q) {
        for(int i = 0; i < loop.Count; i++) {
            int a = loop[i], b = loop[(i + 1) % loop.Count];
            if(a != p && a != q && b != p && b != q
                && Cross(v[p], v[q], v[a]) * Cross(v[p], v[q], v[b]) <= 0
                && Cross(v[a], v[b], v[p]) * Cross(v[a], v[b], v[q]) <= 0)
                return false;
        }
        return true;
    }

    // A convex, non-degenerate corner with no other vertex inside or on its triangle.
    static bool IsEar(List<Vector2> v, List<int> p, int a, int b, int c) {
        if(Cross(v[a], v[b], v[c]) <= 1e-12)
            return false;
        foreach(int k in p) {
            if(k != a && k != b && k != c && Cross(v[a], v[b], v[k]) >= 0
                && Cross(v[b], v[c], v[k]) >= 0 && Cross(v[c], v[a], v[k]) >= 0)
                return false;
        }
        return true;
    }

    // Twice the signed area of abc, positive when counter-clockwise.
    static double Cross(Vector2 a, Vector2 b, Vector2 c) {
        return ((double)b.x - a.x) * ((double)c.y - a.y) - ((double)b.y - a.y) * ((double)c.x - a.x);
    }
}
