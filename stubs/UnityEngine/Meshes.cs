// Stand-in for the Unity engine (UnityEngine): meshes, materials, renderers, lights, particles and render settings hold data only; no renderer.
using System;

namespace UnityEngine
{
    public class Mesh : Object
    {
        Vector3[] verts = new Vector3[0];
        internal MeshFilter owner;

        // As in Unity, the vertices come and go as copies.
        public Vector3[] vertices { get => (Vector3[])verts.Clone(); set => verts = (Vector3[])value.Clone(); }
        public Vector2[] uv { get; set; } = new Vector2[0];
        public int[] triangles { get; set; } = new int[0];

        public void RecalculateBounds() { }
        public void RecalculateNormals() { }
    }

    public class Material : Object
    {
        internal Renderer owner;

        public Color color { get; set; } = Color.white;
        public Texture mainTexture { get; set; }
        public Vector2 mainTextureOffset { get; set; }

        public Material() { }
        public Material(Material source) { name = source.name; color = source.color; mainTexture = source.mainTexture; mainTextureOffset = source.mainTextureOffset; }
    }

    // The arrays are replaced, never changed in place, so a copied renderer never shares a change.
    public class Renderer : Component
    {
        Material[] shared = new Material[0];

        public bool enabled { get; set; } = true;

        public Material sharedMaterial
        {
            get => shared.Length > 0 ? shared[0] : null;
            set { var m = shared.Length > 0 ? (Material[])shared.Clone() : new Material[1]; m[0] = value; shared = m; }
        }

        public Material[] sharedMaterials { get => (Material[])shared.Clone(); set => shared = (Material[])value.Clone(); }

        // The first read gives this renderer its own copy of the shared material, as Unity does.
        public Material material
        {
            get { Material m = Own(sharedMaterial); if (m != sharedMaterial) sharedMaterial = m; return m; }
            set => sharedMaterial = value;
        }

        public Material[] materials
        {
            get { shared = Array.ConvertAll(shared, Own); return sharedMaterials; }
            set => sharedMaterials = value;
        }

        Material Own(Material m) =>
            m == null || m.owner == this ? m : new Material(m) { name = m.name + " (Instance)", owner = this };
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer
    {
        float[] weights = new float[0];

        public Transform[] bones { get; set; } = new Transform[0];
        public Mesh sharedMesh { get; set; }

        public void SetBlendShapeWeight(int index, float value)
        {
            var w = new float[Math.Max(weights.Length, index + 1)];
            weights.CopyTo(w, 0);
            w[index] = value;
            weights = w;
        }
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh { get; set; }

        // The first read gives this filter its own copy of the shared mesh, as Unity does.
        public Mesh mesh
        {
            get
            {
                Mesh m = sharedMesh;
                if (m != null && m.owner != this)
                    sharedMesh = m = new Mesh { name = m.name + " Instance", vertices = m.vertices, uv = (Vector2[])m.uv.Clone(), triangles = (int[])m.triangles.Clone(), owner = this };
                return m;
            }
            set => sharedMesh = value;
        }
    }

    public class TextMesh : Component
    {
        public string text { get; set; } = "";
    }

    public class Light : Behaviour
    {
        public float intensity { get; set; } = 1f;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
        public void Pause() => isPlaying = false;
    }

    public static class RenderSettings
    {
        public static Material skybox { get; set; }
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; } = 1;
    }

    public static class GL
    {
        public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor) { }
    }
}
