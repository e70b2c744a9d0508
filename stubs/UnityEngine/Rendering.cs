// Stand-in for Unity's rendering types (Renderer and its kinds, Material, Shader, Texture, Sprite,
// Mesh, LineRenderer, Light), written for this project's tests. It is not Unity's code and draws
// nothing: each type holds the settings the plugin and the game stand-in read and write.
using System;
using System.Collections.Generic;

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode
    {
        Off = 0,
        On = 1,
        TwoSided = 2,
        ShadowsOnly = 3
    }
}

namespace UnityEngine
{
    using UnityEngine.Rendering;

    public sealed class Shader : Object
    {
        private static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();

        private Shader(string name)
        {
            this.name = name;
            hideFlags = HideFlags.DontSave;
        }

        // The one Shader object with this name (made on first use).
        public static Shader Find(string name)
        {
            if (name == null)
            {
                return null;
            }
            lock (s_Shaders)
            {
                if (!s_Shaders.TryGetValue(name, out Shader shader) || shader == null)
                {
                    shader = new Shader(name);
                    s_Shaders[name] = shader;
                }
                return shader;
            }
        }
    }

    // A material is a shader plus a bag of named properties.
    public class Material : Object
    {
        private readonly Dictionary<string, object> m_Properties = new Dictionary<string, object>();
        private readonly HashSet<string> m_Keywords = new HashSet<string>();

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        // Copy of source: shader, name, properties and keywords.
        public Material(Material source)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }
            shader = source.shader;
            name = source.name;
            renderQueue = source.renderQueue;
            foreach (KeyValuePair<string, object> property in source.m_Properties)
            {
                m_Properties[property.Key] = property.Value;
            }
            m_Keywords.UnionWith(source.m_Keywords);
        }

        internal override Object CloneAsset()
        {
            return new Material(this);
        }

        public Shader shader { get; set; }

        public int renderQueue { get; set; } = -1;

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        public Texture mainTexture
        {
            get { return GetTexture("_MainTex"); }
            set { SetTexture("_MainTex", value); }
        }

        // True once the property has been given a value.
        public bool HasProperty(string name)
        {
            return m_Properties.ContainsKey(name);
        }

        public void SetColor(string name, Color value)
        {
            m_Properties[name] = value;
        }

        public Color GetColor(string name)
        {
            return m_Properties.TryGetValue(name, out object value) && value is Color c ? c : default(Color);
        }

        public void SetTexture(string name, Texture value)
        {
            m_Properties[name] = value;
        }

        public Texture GetTexture(string name)
        {
            return m_Properties.TryGetValue(name, out object value) ? value as Texture : null;
        }

        public void SetFloat(string name, float value)
        {
            m_Properties[name] = value;
        }

        public float GetFloat(string name)
        {
            if (m_Properties.TryGetValue(name, out object value))
            {
                if (value is float f)
                {
                    return f;
                }
                if (value is int i)
                {
                    return i;
                }
            }
            return 0f;
        }

        public void SetInt(string name, int value)
        {
            m_Properties[name] = value;
        }

        public int GetInt(string name)
        {
            if (m_Properties.TryGetValue(name, out object value))
            {
                if (value is int i)
                {
                    return i;
                }
                if (value is float f)
                {
                    return (int)f;
                }
            }
            return 0;
        }

        public void SetVector(string name, Vector4 value)
        {
            m_Properties[name] = value;
        }

        public Vector4 GetVector(string name)
        {
            return m_Properties.TryGetValue(name, out object value) && value is Vector4 v ? v : default(Vector4);
        }

        public void EnableKeyword(string keyword)
        {
            m_Keywords.Add(keyword);
        }

        public void DisableKeyword(string keyword)
        {
            m_Keywords.Remove(keyword);
        }

        public bool IsKeywordEnabled(string keyword)
        {
            return m_Keywords.Contains(keyword);
        }

        public string[] shaderKeywords
        {
            get { return new List<string>(m_Keywords).ToArray(); }
            set
            {
                m_Keywords.Clear();
                if (value != null)
                {
                    m_Keywords.UnionWith(value);
                }
            }
        }
    }

    // Only what Material.SetVector needs.
    [Serializable]
    public struct Vector4
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public Vector4(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }

        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        private readonly Color[] m_Pixels;

        public Texture2D(int width, int height)
        {
            if (width < 0 || height < 0)
            {
                throw new ArgumentException("Texture size can't be negative.");
            }
            base.width = width;
            base.height = height;
            m_Pixels = new Color[width * height];
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x >= 0 && y >= 0 && x < width && y < height)
            {
                m_Pixels[y * width + x] = color;
            }
        }

        public Color GetPixel(int x, int y)
        {
            x = Mathf.Clamp(x, 0, Math.Max(0, width - 1));
            y = Mathf.Clamp(y, 0, Math.Max(0, height - 1));
            return m_Pixels.Length > 0 ? m_Pixels[y * width + x] : default(Color);
        }

        public void SetPixels(Color[] colors)
        {
            Array.Copy(colors, m_Pixels, Math.Min(colors.Length, m_Pixels.Length));
        }

        public Color[] GetPixels()
        {
            return (Color[])m_Pixels.Clone();
        }

        // Nothing to upload in the stand-in.
        public void Apply()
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

        public Rect(Vector2 position, Vector2 size)
        {
            x = position.x;
            y = position.y;
            width = size.x;
            height = size.y;
        }

        public Vector2 position
        {
            get { return new Vector2(x, y); }
        }

        public Vector2 size
        {
            get { return new Vector2(width, height); }
        }

        public float xMin => x;
        public float yMin => y;
        public float xMax => x + width;
        public float yMax => y + height;
    }

    public sealed class Sprite : Object
    {
        public Sprite()
        {
        }

        public Texture2D texture { get; private set; }

        public Rect rect { get; private set; }

        public Vector2 pivot { get; private set; }

        public float pixelsPerUnit { get; private set; } = 100f;

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return Create(texture, rect, pivot, 100f);
        }

        // pivot is relative to the rect (0..1); the sprite stores it in pixels, as Unity does.
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            if (texture == null)
            {
                Debug.LogError("Sprite.Create: texture is null.");
                return null;
            }
            Sprite sprite = new Sprite();
            sprite.texture = texture;
            sprite.rect = rect;
            sprite.pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height);
            sprite.pixelsPerUnit = pixelsPerUnit;
            return sprite;
        }
    }

    public class Mesh : Object
    {
        public Mesh()
        {
        }

        public Vector3[] vertices { get; set; } = new Vector3[0];

        public int vertexCount
        {
            get { return vertices != null ? vertices.Length : 0; }
        }
    }

    public class MeshFilter : Component
    {
        [SerializeField]
        private Mesh m_Mesh;

        public Mesh sharedMesh
        {
            get { return m_Mesh; }
            set { m_Mesh = value; }
        }

        public Mesh mesh
        {
            get { return m_Mesh; }
            set { m_Mesh = value; }
        }
    }

    public class Renderer : Component
    {
        [SerializeField]
        private bool m_Enabled = true;

        [SerializeField]
        private Material[] m_Materials = new Material[0];

        [SerializeField]
        private ShadowCastingMode m_CastShadows = ShadowCastingMode.On;

        // Materials this renderer made for itself through .material/.materials.
        private readonly HashSet<Material> m_OwnInstances = new HashSet<Material>();

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        public ShadowCastingMode shadowCastingMode
        {
            get { return m_CastShadows; }
            set { m_CastShadows = value; }
        }

        public Material sharedMaterial
        {
            get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
            set
            {
                if (m_Materials.Length == 0)
                {
                    m_Materials = new Material[1];
                }
                m_Materials[0] = value;
            }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])m_Materials.Clone(); }
            set { m_Materials = value != null ? (Material[])value.Clone() : new Material[0]; }
        }

        // As in Unity, reading .material gives this renderer its own copy of the first shared
        // material (once), which then also becomes the shared material.
        public Material material
        {
            get
            {
                if (m_Materials.Length == 0)
                {
                    return null;
                }
                return OwnInstance(0);
            }
            set
            {
                sharedMaterial = value;
                if (value != null)
                {
                    m_OwnInstances.Add(value);
                }
            }
        }

        public Material[] materials
        {
            get
            {
                for (int i = 0; i < m_Materials.Length; i++)
                {
                    OwnInstance(i);
                }
                return (Material[])m_Materials.Clone();
            }
            set
            {
                sharedMaterials = value;
                foreach (Material material in m_Materials)
                {
                    if (material != null)
                    {
                        m_OwnInstances.Add(material);
                    }
                }
            }
        }

        private Material OwnInstance(int index)
        {
            Material shared = m_Materials[index];
            if (shared == null || m_OwnInstances.Contains(shared))
            {
                return shared;
            }
            Material instance = new Material(shared);
            instance.name = shared.name + " (Instance)";
            m_Materials[index] = instance;
            m_OwnInstances.Add(instance);
            return instance;
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
        [SerializeField]
        private Mesh m_Mesh;

        [SerializeField]
        private Transform m_RootBone;

        [SerializeField]
        private Transform[] m_Bones = new Transform[0];

        public Mesh sharedMesh
        {
            get { return m_Mesh; }
            set { m_Mesh = value; }
        }

        public Transform rootBone
        {
            get { return m_RootBone; }
            set { m_RootBone = value; }
        }

        public Transform[] bones
        {
            get { return (Transform[])m_Bones.Clone(); }
            set { m_Bones = value != null ? (Transform[])value.Clone() : new Transform[0]; }
        }
    }

    public class LineRenderer : Renderer
    {
        [SerializeField]
        private Vector3[] m_Positions = { Vector3.zero, Vector3.forward };

        [SerializeField]
        private float m_StartWidth = 1f;

        [SerializeField]
        private float m_EndWidth = 1f;

        [SerializeField]
        private float m_WidthMultiplier = 1f;

        [SerializeField]
        private bool m_UseWorldSpace = true;

        [SerializeField]
        private bool m_Loop;

        [SerializeField]
        private Color m_StartColor = Color.white;

        [SerializeField]
        private Color m_EndColor = Color.white;

        // Growing keeps the existing points and adds zero points.
        public int positionCount
        {
            get { return m_Positions.Length; }
            set
            {
                Vector3[] resized = new Vector3[Math.Max(0, value)];
                Array.Copy(m_Positions, resized, Math.Min(resized.Length, m_Positions.Length));
                m_Positions = resized;
            }
        }

        public void SetPosition(int index, Vector3 position)
        {
            if (index < 0 || index >= m_Positions.Length)
            {
                Debug.LogError("LineRenderer.SetPosition index out of bounds!");
                return;
            }
            m_Positions[index] = position;
        }

        public Vector3 GetPosition(int index)
        {
            if (index < 0 || index >= m_Positions.Length)
            {
                Debug.LogError("LineRenderer.GetPosition index out of bounds!");
                return Vector3.zero;
            }
            return m_Positions[index];
        }

        // Sets the first positions.Length points (up to positionCount).
        public void SetPositions(Vector3[] positions)
        {
            Array.Copy(positions, m_Positions, Math.Min(positions.Length, m_Positions.Length));
        }

        public int GetPositions(Vector3[] positions)
        {
            int count = Math.Min(positions.Length, m_Positions.Length);
            Array.Copy(m_Positions, positions, count);
            return count;
        }

        public float startWidth
        {
            get { return m_StartWidth; }
            set { m_StartWidth = value; }
        }

        public float endWidth
        {
            get { return m_EndWidth; }
            set { m_EndWidth = value; }
        }

        public float widthMultiplier
        {
            get { return m_WidthMultiplier; }
            set { m_WidthMultiplier = value; }
        }

        public bool useWorldSpace
        {
            get { return m_UseWorldSpace; }
            set { m_UseWorldSpace = value; }
        }

        public bool loop
        {
            get { return m_Loop; }
            set { m_Loop = value; }
        }

        public Color startColor
        {
            get { return m_StartColor; }
            set { m_StartColor = value; }
        }

        public Color endColor
        {
            get { return m_EndColor; }
            set { m_EndColor = value; }
        }
    }

    public enum LightType
    {
        Spot = 0,
        Directional = 1,
        Point = 2,
        Area = 3
    }

    public class Light : Behaviour
    {
        [SerializeField]
        private LightType m_Type = LightType.Point;

        [SerializeField]
        private float m_Intensity = 1f;

        [SerializeField]
        private float m_Range = 10f;

        [SerializeField]
        private Color m_Color = Color.white;

        public LightType type
        {
            get { return m_Type; }
            set { m_Type = value; }
        }

        public float intensity
        {
            get { return m_Intensity; }
            set { m_Intensity = value; }
        }

        public float range
        {
            get { return m_Range; }
            set { m_Range = value; }
        }

        public Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }
    }
}
