// Stand-in for the Unity engine (not on this machine): only what the project's scripts call.
// Cameras, renderers, materials, meshes and physics as plain data; nothing is drawn. Colliders are
// boxes along the world axes, centred on their object.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Any name gives a Shader, made and cached on first use; Unity returns null for a shader it
    /// cannot find.
    /// </summary>
    public class Camera : Behaviour
    {
        public bool orthographic;
        public float orthographicSize = 5;
        public float fieldOfView = 60;

        public static Camera main { get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera"); } }
    }

    public class Renderer : Component
    {
        Material ownMaterial;
        public bool enabled = true;
        /// <summary>
        /// The first read makes a new Material with default fields; Unity instead returns an
        /// instance copied from the renderer's shared material.
        /// </summary>
        public Material material { get { return ownMaterial ?? (ownMaterial = new Material()); } }
    }

    public class MeshRenderer : Renderer
    {
        public bool useLightProbes;
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Texture mainTexture;
        public Shader shader;
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();

        public static Shader Find(string name)
        {
            if (!shaders.ContainsKey(name))
                shaders[name] = new Shader { name = name };
            return shaders[name];
        }
    }

    public class Texture : Object { }
    public class Texture2D : Texture { }
    public class Font : Object { }

    public class Mesh : Object
    {
        Vector3[] meshVertices = new Vector3[0], meshNormals = new Vector3[0];
        Vector2[] meshUv = new Vector2[0];
        int[] meshTriangles = new int[0];

        public Vector3[] vertices { get { return (Vector3[])meshVertices.Clone(); } set { meshVertices = (Vector3[])value.Clone(); } }
        public Vector3[] normals { get { return (Vector3[])meshNormals.Clone(); } set { meshNormals = (Vector3[])value.Clone(); } }
        public Vector2[] uv { get { return (Vector2[])meshUv.Clone(); } set { meshUv = (Vector2[])value.Clone(); } }
        public int[] triangles { get { return (int[])meshTriangles.Clone(); } set { meshTriangles = (int[])value.Clone(); } }
    }

    public class MeshFilter : Component
    {
        public Mesh mesh = new Mesh();
    }

    public class Rigidbody : Component
    {
        public bool freezeRotation;
        public bool isKinematic;
    }

    public class Collider : Component
    {
        public Vector3 size = Vector3.one;
        public bool isTrigger;

        internal Vector3 min { get { return transform.position - Extents(); } }
        internal Vector3 max { get { return transform.position + Extents(); } }

        Vector3 Extents()
        {
            Vector3 s = Vector3.Scale(transform.lossyScale, size) / 2;
            return new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z));
        }

        internal bool Overlaps(Collider other)
        {
            return min.x <= other.max.x && other.min.x <= max.x && min.y <= other.max.y && other.min.y <= max.y && min.z <= other.max.z && other.min.z <= max.z;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Collider collider;
        public float distance;
    }

    public static class Physics
    {
        // The nearest box that the ray enters within maxDistance; a ray starting inside a box misses it.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            Vector3 d = direction.normalized;
            float[] o = { origin.x, origin.y, origin.z }, dir = { d.x, d.y, d.z };
            foreach (Collider collider in Object.FindObjectsOfType<Collider>())
            {
                float[] min = { collider.min.x, collider.min.y, collider.min.z }, max = { collider.max.x, collider.max.y, collider.max.z };
                float near = float.NegativeInfinity, far = float.PositiveInfinity;
                for (int i = 0; i < 3; i++)
                {
                    if (dir[i] == 0)
                    {
                        if (o[i] < min[i] || o[i] > max[i])
                            far = float.NegativeInfinity;
                        continue;
                    }
                    float t1 = (min[i] - o[i]) / dir[i], t2 = (max[i] - o[i]) / dir[i];
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (near <= far && near >= 0 && near <= maxDistance && (!hitInfo.collider || near < hitInfo.distance))
                    hitInfo = new RaycastHit { point = origin + d * near, collider = collider, distance = near };
            }
            return hitInfo.collider;
        }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        /// <summary>
        /// Any parameter name is stored and read back here, with 0 for one never set; Unity only
        /// keeps parameters that the animator controller defines.
        /// </summary>
        public float GetFloat(string name) { return floats.TryGetValue(name, out float value) ? value : 0; }
        public void SetFloat(string name, float value) { floats[name] = value; }
    }

    public class ParticleSystem : Component { }
    public class AnimationCurve { }
}
