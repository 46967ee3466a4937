// Stand-in for UnityEngine's assets and renderers (Unity engine): blank placeholders — AudioClip,
// Texture, Texture2D, Shader, Material (colors by property name, main texture), Renderer/MeshRenderer (material gives
// a per-renderer copy), ParticleSystem and Resources.Load.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        float m_Length;

        AudioClip()
        {
        }

        /// <summary>A silent clip; its length is lengthSamples / frequency seconds.</summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { m_Name = name, m_Length = frequency > 0 ? (float)lengthSamples / frequency : 0f };
        }

        /// <summary>Seconds; 0 for a clip of unknown length (it then plays until stopped).</summary>
        public float length
        {
            get { return m_Length; }
        }
    }

    public class Texture : Object
    {
        protected Texture()
        {
        }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
        }
    }

    public class Shader : Object
    {
        Shader()
        {
        }

        public static Shader Find(string name)
        {
            return new Shader { m_Name = name };
        }
    }

    public class Material : Object
    {
        Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public Texture mainTexture;

        public Material(Shader shader)
        {
        }

        public Material(Material source)
        {
            m_Name = source.m_Name;
            colors = new Dictionary<string, Color>(source.colors);
            mainTexture = source.mainTexture;
        }

        /// <summary>The "_Color" property.</summary>
        public Color color
        {
            get
            {
                Color value;
                return colors.TryGetValue("_Color", out value) ? value : Color.white;
            }
            set { SetColor("_Color", value); }
        }

        public void SetColor(string name, Color value)
        {
            colors[name] = value;
        }
    }

    public class Renderer : Component
    {
        [SerializeField]
        bool m_Enabled = true;
        [SerializeField]
        Material m_SharedMaterial;
        Material m_OwnMaterial;

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        /// <summary>This renderer's own copy of its material, made on first use (a new copy after each assignment).</summary>
        public Material material
        {
            get
            {
                if (m_OwnMaterial == null)
                {
                    m_OwnMaterial = m_SharedMaterial == null ? new Material((Shader)null) : new Material(m_SharedMaterial);
                    m_OwnMaterial.name = m_OwnMaterial.name + " (Instance)";
                    m_SharedMaterial = m_OwnMaterial;
                }
                return m_OwnMaterial;
            }
            set
            {
                m_SharedMaterial = value;
                m_OwnMaterial = null;
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    /// <summary>Nothing is drawn, so playing shows nothing.</summary>
    public class ParticleSystem : Component
    {
        public void Play()
        {
        }
    }

    public static class Resources
    {
        /// <summary>A blank asset of no particular kind, named after the last part of the path.</summary>
        public static Object Load(string path)
        {
            return new Object { name = path.Substring(path.LastIndexOf('/') + 1) };
        }
    }
}
