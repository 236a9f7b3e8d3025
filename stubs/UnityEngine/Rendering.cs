// Stand-in for the Unity engine: renderers, materials, shaders, meshes and particle systems.
// Nothing is drawn; the host's `show` reads their state. Written from the callers in src/.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        /// <summary>Finds only the shaders that the host has listed as included in the build.</summary>
        public static Shader Find(string name)
        {
            return Engine.IncludedShaders.Contains(name) ? new Shader { name = name } : null;
        }
    }

    public class Material : Object
    {
        public Shader shader;
        public Color color = Color.white;

        public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : ""; }
    }

    public class MaterialPropertyBlock
    {
        internal readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        public void SetFloat(string name, float value) { floats[name] = value; }
        public float GetFloat(string name) { return floats.TryGetValue(name, out var v) ? v : 0; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material = new Material((Shader)null);
        [System.NonSerialized] internal Dictionary<string, float> block = new Dictionary<string, float>();

        public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }

        public void GetPropertyBlock(MaterialPropertyBlock properties)
        {
            properties.floats.Clear();
            foreach (var p in block) properties.floats[p.Key] = p.Value;
        }

        public void SetPropertyBlock(MaterialPropertyBlock properties)
        {
            block = new Dictionary<string, float>(properties.floats);
        }
    }

    public class MeshRenderer : Renderer { }

    public class TrailRenderer : Renderer
    {
        public void Clear() { }
    }

    public class Mesh : Object { }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
        public Mesh mesh { get { return sharedMesh; } set { sharedMesh = value; } }
    }

    public class ParticleSystem : Component
    {
        [System.NonSerialized] bool playing;
        public bool isPlaying { get { return playing && gameObject.activeInHierarchy; } }
        public void Play() { playing = true; }
        public void Stop() { playing = false; }
    }

    public class Camera : Behaviour { }
}

namespace UnityEngine.PostProcessing
{
    /// <summary>Stand-in for the post-processing package's GraphicsUtils: destroys an object at once.</summary>
    public static class GraphicsUtils
    {
        public static void Destroy(Object obj)
        {
            if (obj != null) Engine.DestroyNow(obj);
        }
    }
}
