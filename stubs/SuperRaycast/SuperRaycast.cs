// Stand-in for the Super Raycast asset: casts a ray against given renderers' boxes and returns the nearest hit.
using UnityEngine;

public struct RaycastHitRenderer
{
    public Renderer renderer;
    public Vector3 point, normal;
    public float distance;
    public GameObject gameObject => renderer != null ? renderer.gameObject : null;
    public Transform transform => renderer != null ? renderer.transform : null;
}

public static class SuperRaycast
{
    public static bool Raycast(Ray ray, Renderer[] renderers, out RaycastHitRenderer hit) => Raycast(ray, renderers, out hit, float.PositiveInfinity);

    // Skips disabled renderers and inactive objects; the box is the renderer's bounds.
    public static bool Raycast(Ray ray, Renderer[] renderers, out RaycastHitRenderer hit, float maxDistance)
    {
        hit = default;
        bool found = false;
        if (renderers == null) return false;
        foreach (Renderer r in renderers)
        {
            if (r == null || !r.enabled || !r.gameObject.activeInHierarchy) continue;
            Bounds b = r.bounds;
            if (!b.IntersectRay(ray, out float d) || d > maxDistance || (found && d >= hit.distance)) continue;
            found = true;
            hit = new RaycastHitRenderer { renderer = r, distance = d, point = ray.GetPoint(d), normal = FaceNormal(b, ray, d) };
        }
        return found;
    }

    // The outward normal of the box face the ray enters through (it faces against the ray); -direction if it starts inside.
    static Vector3 FaceNormal(Bounds b, Ray ray, float d)
    {
        if (d <= 0) return -ray.direction;
        Vector3 local = ray.GetPoint(d) - b.center;
        int axis = 0;
        float best = -1;
        for (int i = 0; i < 3; i++)
        {
            float e = b.extents[i] > 0 ? Mathf.Abs(local[i]) / b.extents[i] : float.PositiveInfinity;
            if (e > best) { best = e; axis = i; }
        }
        Vector3 n = Vector3.zero;
        n[axis] = ray.direction[axis] > 0 ? -1 : 1;
        return n;
    }
}
