// Stand-in for the engine (Unity): vectors, rotations, random numbers, rays and the box-collider
// physics that the scripts query. Not the engine; only the members the scripts call.
using System;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 one => new Vector2(1, 1);
        public static float Distance(Vector2 a, Vector2 b) => (float)Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y));
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static Vector2 operator *(Vector2 a, float f) => new Vector2(a.x * f, a.y * f);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
        public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);
        public static float Distance(Vector3 a, Vector3 b) { Vector3 d = a - b; return (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z); }
    }

    /// <summary>Only rotations about z are used: angle in degrees.</summary>
    public struct Quaternion
    {
        /// <summary>
        /// Holds one angle in degrees about z, where Unity's Quaternion holds the four components
        /// x, y, z and w; Euler keeps only euler.z and drops the x and y angles.
        /// </summary>
        public float z;
        public static Quaternion identity => new Quaternion();
        public static Quaternion Euler(Vector3 euler) => new Quaternion { z = euler.z };
        internal bool SwapsXY => Math.Abs(Math.Abs(z % 180) - 90) < 0.01f;
    }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);
    }

    public static class Random
    {
        static readonly System.Random rng = new System.Random();
        /// <summary>Integers: max is exclusive.</summary>
        public static int Range(int min, int max) => rng.Next(min, max);
    }

    /// <summary>
    /// Empty, unlike Unity's LayerMask, which carries a layer bit mask in its value.
    /// </summary>
    public struct LayerMask { }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
    }

    public struct RaycastHit
    {
        public Collider collider;
    }

    public class Camera
    {
        public static Camera main { get; } = new Camera();
        /// <summary>A screen point is the world x,y; the ray comes from far in front along +z.</summary>
        public Ray ScreenPointToRay(Vector3 position) => new Ray(new Vector3(position.x, position.y, -1000), new Vector3(0, 0, 1));
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) => Raycast(ray.origin, ray.direction, out hitInfo, maxDistance);

        /// <summary>
        /// The nearest BoxCollider of an active scene object along the ray. Bounds are position ±
        /// localScale/2 with x and y swapped by a 90° z rotation; a collider that holds the origin
        /// is not hit.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            float best = maxDistance;
            foreach (GameObject go in Engine.SceneObjects())
            {
                if (!go.activeSelf) continue;
                Collider c = go.GetComponent<Collider>();
                if (c == null) continue;
                Transform t = go.transform;
                // Unity sizes a box collider by its own center and size, scaled by the transform;
                // this stub has neither, so the box is always the object's localScale around its
                // position, and any rotation that is not a multiple of 90° about z counts as none.
                Vector3 half = t.localScale * 0.5f;
                if (t.rotation.SwapsXY) half = new Vector3(half.y, half.x, half.z);
                Vector3 min = t.position - half, max = t.position + half;
                if (Inside(origin, min, max)) continue;
                if (Slab(origin, direction, min, max, out float d) && d <= best)
                {
                    best = d;
                    hitInfo = new RaycastHit { collider = c };
                }
            }
            return hitInfo.collider != null;
        }

        static bool Inside(Vector3 p, Vector3 min, Vector3 max) =>
            p.x > min.x && p.x < max.x && p.y > min.y && p.y < max.y && p.z > min.z && p.z < max.z;

        static bool Slab(Vector3 o, Vector3 d, Vector3 min, Vector3 max, out float tNear)
        {
            float[] oo = { o.x, o.y, o.z }, dd = { d.x, d.y, d.z }, lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
            tNear = 0; float tFar = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(dd[i]) < 1e-6f)
                {
                    if (oo[i] < lo[i] || oo[i] > hi[i]) return false;
                    continue;
                }
                float t1 = (lo[i] - oo[i]) / dd[i], t2 = (hi[i] - oo[i]) / dd[i];
                if (t1 > t2) (t1, t2) = (t2, t1);
                tNear = Math.Max(tNear, t1);
                tFar = Math.Min(tFar, t2);
                if (tNear > tFar) return false;
            }
            return true;
        }
    }
}
