// Replacement for GoKit's GoSpline (a path through nodes), written from its callers in src/.
using System;
using UnityEngine;

/// <summary>
/// A curve through its nodes in order: straight segments, or a Catmull-Rom curve. Positions along
/// it are taken by arc length, from a table of samples made when it is built.
/// </summary>
public class GoSpline
{
    const int SamplesPerSegment = 32;

    readonly Vector3[] samples;
    readonly float[] distances; // arc length from the start to each sample

    public GoSpline(Vector3[] nodes, bool useStraightLines = false)
    {
        int segments = Math.Max(nodes.Length - 1, 0);
        samples = new Vector3[segments * SamplesPerSegment + 1];
        distances = new float[samples.Length];
        samples[0] = nodes[0];
        for (int s = 0; s < segments; s++)
        {
            // The ends are mirrored past the first and last node so the curve starts and ends on them.
            Vector3 p0 = s > 0 ? nodes[s - 1] : 2f * nodes[0] - nodes[1];
            Vector3 p3 = s + 2 < nodes.Length ? nodes[s + 2] : 2f * nodes[s + 1] - nodes[s];
            for (int k = 1; k <= SamplesPerSegment; k++)
            {
                float t = (float)k / SamplesPerSegment;
                int i = s * SamplesPerSegment + k;
                samples[i] = useStraightLines ? Vector3.Lerp(nodes[s], nodes[s + 1], t)
                                              : CatmullRom(p0, nodes[s], nodes[s + 1], p3, t);
                distances[i] = distances[i - 1] + (samples[i] - samples[i - 1]).magnitude;
            }
        }
    }

    static Vector3 CatmullRom(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t)
    {
        float t2 = t * t, t3 = t2 * t;
        return 0.5f * (2f * p1 + (p2 - p0) * t + (2f * p0 - 5f * p1 + 4f * p2 - p3) * t2
                       + (3f * p1 - p0 - 3f * p2 + p3) * t3);
    }

    /// <summary>The point at fraction f (0..1) of the length, and the direction of the path there.</summary>
    void PointAt(float f, out Vector3 point, out Vector3 direction)
    {
        int last = samples.Length - 1;
        direction = last > 0 ? samples[last] - samples[last - 1] : Vector3.zero;
        point = samples[last];
        float d = Mathf.Clamp01(f) * distances[last];
        for (int i = 1; i <= last; i++)
        {
            if (distances[i] < d || distances[i] <= distances[i - 1]) continue;
            direction = samples[i] - samples[i - 1];
            point = Vector3.Lerp(samples[i - 1], samples[i], (d - distances[i - 1]) / (distances[i] - distances[i - 1]));
            return;
        }
    }

    /// <summary>
    /// Places the markers evenly along the path, the first on the first node and the last on the
    /// last node. The resolution is the drawing step of a gizmo line; the markers themselves
    /// decide how finely the path is shown.
    /// </summary>
    public void drawGizmos(float resolution, Transform[] points)
    {
        for (int i = 0; i < points.Length; i++)
        {
            Vector3 p, dir;
            PointAt(points.Length > 1 ? (float)i / (points.Length - 1) : 0f, out p, out dir);
            points[i].position = p;
        }
    }

    /// <summary>
    /// Puts obj at point / resolution of the way along the path (clamped to its ends), turned about
    /// the vertical axis to face along the path.
    /// </summary>
    public void MoveObjOnSpline(float resolution, Transform obj, int point)
    {
        Vector3 p, dir;
        PointAt(resolution > 0f ? point / resolution : 1f, out p, out dir);
        obj.position = p;
        Vector3 flat = new Vector3(dir.x, 0f, dir.z);
        if (flat.sqrMagnitude > 1e-10f) obj.rotation = Quaternion.LookRotation(flat);
    }
}
