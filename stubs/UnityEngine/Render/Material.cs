// Stand-in for UnityEngine's Material, Shader and MaterialPropertyBlock (Unity engine, not rebuilt here).
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Shader property values by name. Floats and ints share one slot kind, colours and vectors
    /// another, as in Unity.
    /// </summary>
    internal sealed class PropertyValues
    {
        private readonly Dictionary<string, object> m_Values = new Dictionary<string, object>();

        internal PropertyValues()
        {
        }

        internal PropertyValues(PropertyValues source)
        {
            m_Values = new Dictionary<string, object>(source.m_Values);
        }

        internal bool Has(string name) => m_Values.ContainsKey(name);

        internal void Set(string name, object value) => m_Values[name] = value;

        internal T Get<T>(string name) => m_Values.TryGetValue(name, out var v) && v is T t ? t : default;

        internal void SetColor(string name, Color value) => m_Values[name] = (Vector4)value;

        internal Color GetColor(string name) => Get<Vector4>(name);
    }

    /// <summary>A shader with stored property values; nothing is drawn.</summary>
    public class Material : Object
    {
        internal readonly PropertyValues m_Properties;

        /// <summary>The renderer this material is an instance of (see Renderer.materials).</summary>
        internal Renderer m_Owner;

        public Material(Shader shader)
        {
            this.shader = shader;
            m_Properties = new PropertyValues();
        }

        /// <summary>A copy of another material: its shader, name, render queue and property values.</summary>
        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            renderQueue = source.renderQueue;
            m_Properties = new PropertyValues(source.m_Properties);
        }

        public Shader shader { get; set; }

        public int renderQueue { get; set; } = 2000;

        /// <summary>The "_Color" property.</summary>
        public Color color
        {
            get => GetColor("_Color");
            set => SetColor("_Color", value);
        }

        /// <summary>The "_MainTex" property.</summary>
        public Texture mainTexture
        {
            get => GetTexture("_MainTex");
            set => SetTexture("_MainTex", value);
        }

        /// <summary>Whether a value is held under this name.</summary>
        public bool HasProperty(string name) => m_Properties.Has(name);

        public void SetFloat(string name, float value) => m_Properties.Set(name, value);

        public float GetFloat(string name) => m_Properties.Get<float>(name);

        public void SetInt(string name, int value) => m_Properties.Set(name, (float)value);

        public void SetColor(string name, Color value) => m_Properties.SetColor(name, value);

        public Color GetColor(string name) => m_Properties.GetColor(name);

        public void SetVector(string name, Vector4 value) => m_Properties.Set(name, value);

        public Vector4 GetVector(string name) => m_Properties.Get<Vector4>(name);

        public void SetTexture(string name, Texture value) => m_Properties.Set(name, value);

        public Texture GetTexture(string name) => m_Properties.Get<Texture>(name);

        /// <summary>Makes this the material of the next GL primitives; always succeeds.</summary>
        public bool SetPass(int pass) => true;
    }

    /// <summary>A shader known by name, plus the global shader properties.</summary>
    public sealed class Shader : Object
    {
        private static readonly Dictionary<string, Shader> s_Found = new Dictionary<string, Shader>();
        private static readonly PropertyValues s_Globals = new PropertyValues();

        private Shader(string name)
        {
            this.name = name;
        }

        /// <summary>The shader with this name (the same object for the same name).</summary>
        public static Shader Find(string name)
        {
            if (!s_Found.TryGetValue(name, out var shader) || shader == null)
            {
                shader = new Shader(name);
                s_Found[name] = shader;
            }
            return shader;
        }

        public static void SetGlobalVector(string name, Vector4 value) => s_Globals.Set(name, value);

        public static Vector4 GetGlobalVector(string name) => s_Globals.Get<Vector4>(name);

        public static void SetGlobalMatrix(string name, Matrix4x4 value) => s_Globals.Set(name, value);

        public static Matrix4x4 GetGlobalMatrix(string name) => s_Globals.Get<Matrix4x4>(name);
    }

    /// <summary>Per-draw property values passed to Graphics draws.</summary>
    public sealed class MaterialPropertyBlock
    {
        internal readonly PropertyValues m_Properties;

        public MaterialPropertyBlock()
        {
            m_Properties = new PropertyValues();
        }

        /// <summary>A snapshot (Graphics copies the values at the time of the draw).</summary>
        internal MaterialPropertyBlock(MaterialPropertyBlock source)
        {
            m_Properties = new PropertyValues(source.m_Properties);
        }

        public void SetFloat(string name, float value) => m_Properties.Set(name, value);

        public float GetFloat(string name) => m_Properties.Get<float>(name);

        public void SetColor(string name, Color value) => m_Properties.SetColor(name, value);

        public Color GetColor(string name) => m_Properties.GetColor(name);

        public void SetVector(string name, Vector4 value) => m_Properties.Set(name, value);

        public Vector4 GetVector(string name) => m_Properties.Get<Vector4>(name);

        public void SetMatrix(string name, Matrix4x4 value) => m_Properties.Set(name, value);

        public Matrix4x4 GetMatrix(string name) => m_Properties.Get<Matrix4x4>(name);

        public void SetTexture(string name, Texture value) => m_Properties.Set(name, value);

        public Texture GetTexture(string name) => m_Properties.Get<Texture>(name);

        public void SetBuffer(string name, ComputeBuffer value) => m_Properties.Set(name, value);
    }
}
