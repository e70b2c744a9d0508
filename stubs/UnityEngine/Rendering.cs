// Stand-in for Unity's rendering types (Shader, Material, textures, Sprite, Mesh, renderers, Light),
// written for this project. It draws nothing: each type only holds the settings its callers use.
using System;
using System.Collections.Generic;

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode
    {
        Off = 0,
        On = 1
    }
}

namespace UnityEngine
{
    public sealed class Shader : Object
    {
        private static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();

        // The one Shader object with this name (made on first use).
        public static Shader Find(string name)
        {
            // Any name gets a shader in this stub, made on first use, while Unity returns null for
            // a name it cannot find.
            lock (s_Shaders)
            {
                if (!s_Shaders.TryGetValue(name, out Shader shader) || shader == null)
                {
                    shader = new Shader { name = name, hideFlags = HideFlags.DontSave };
                    s_Shaders[name] = shader;
                }
                return shader;
            }
        }
    }

    // A shader plus a bag of named properties.
    public class Material : Object
    {
        private readonly Dictionary<string, object> m_Properties = new Dictionary<string, object>();

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            m_Properties = new Dictionary<string, object>(source.m_Properties);
        }

        internal override Object CloneAsset()
        {
            return new Material(this);
        }

        public Shader shader { get; set; }

        public void SetColor(string name, Color value)
        {
            m_Properties[name] = value;
        }

        public void SetFloat(string name, float value)
        {
            m_Properties[name] = value;
        }

        public void SetTexture(string name, Texture value)
        {
            m_Properties[name] = value;
        }

        public Texture GetTexture(string name)
        {
            return m_Properties.TryGetValue(name, out object value) ? value as Texture : null;
        }
    }

    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
        /// <summary>
        /// Width and height are ignored in this stub, while Unity makes a texture of that size.
        /// </summary>
        public Texture2D(int width, int height)
        {
        }
    }

    [Serializable]
    public struct Rect
    {
        public float x;
        public float y;
        public float width;
        public float height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; }

        /// <summary>
        /// The rect and pivot are ignored in this stub, while Unity uses them for the sprite's area
        /// and pivot.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            if (texture == null)
            {
                Debug.LogError("Sprite.Create: texture is null.");
                return null;
            }
            return new Sprite { texture = texture };
        }
    }

    public class Mesh : Object
    {
    }

    public class Renderer : Component
    {
        [SerializeField]
        private Material m_Material;

        // The copy that .material made for this renderer.
        private Material m_Instance;

        public Material sharedMaterial
        {
            get { return m_Material; }
            set { m_Material = value; }
        }

        // As in Unity, .material gives this renderer its own copy of the shared material (once),
        // which then becomes the shared material.
        public Material material
        {
            get
            {
                if (m_Material != null && !ReferenceEquals(m_Material, m_Instance))
                {
                    m_Instance = new Material(m_Material) { name = m_Material.name + " (Instance)" };
                    m_Material = m_Instance;
                }
                return m_Material;
            }
        }
    }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh;
    }

    public class LineRenderer : Renderer
    {
        [SerializeField]
        private Vector3[] m_Positions = { Vector3.zero, Vector3.forward };

        public void SetPosition(int index, Vector3 position)
        {
            if (index < 0 || index >= m_Positions.Length)
            {
                Debug.LogError("LineRenderer.SetPosition index out of bounds!");
                return;
            }
            m_Positions[index] = position;
        }
    }

    public class Light : Behaviour
    {
        public float intensity = 1f;
    }
}
