// Stand-in for the Unity engine (UnityEngine): camera, renderers, text mesh, fonts, materials,
// textures and particles. Nothing is drawn; they hold the values the game sets.
namespace UnityEngine
{
    public enum FilterMode
    {
        Point,
        Bilinear,
        Trilinear
    }

    public class Texture : Object
    {
        [SerializeField]
        private FilterMode m_FilterMode = FilterMode.Bilinear;

        public FilterMode filterMode
        {
            get { return m_FilterMode; }
            set { m_FilterMode = value; }
        }
    }

    public class Material : Object
    {
        [SerializeField]
        private Texture m_MainTexture;

        public Texture mainTexture
        {
            get { return m_MainTexture; }
            set { m_MainTexture = value; }
        }
    }

    // A blank font comes with a material and its texture (GameSetup sets their filter mode).
    public sealed class Font : Object
    {
        [SerializeField]
        private Material m_Material;

        public Font()
        {
            m_Material = new Material();
            m_Material.mainTexture = new Texture();
        }

        public Material material
        {
            get { return m_Material; }
            set { m_Material = value; }
        }
    }

    public sealed class Camera : Behaviour
    {
        [SerializeField]
        private float m_OrthographicSize = 5f;

        public float orthographicSize
        {
            get { return m_OrthographicSize; }
            set { m_OrthographicSize = value; }
        }

        // The first active and enabled camera whose object is tagged "MainCamera".
        public static Camera main
        {
            get
            {
                for (int i = 0; i < Engine.s_Cameras.Count; i++)
                {
                    Camera c = Engine.s_Cameras[i];
                    if (!c.m_Destroyed && c.isActiveAndEnabled && c.gameObject.CompareTag("MainCamera")) return c;
                }
                return null;
            }
        }

        internal override void EngineAttach()
        {
            Engine.s_Cameras.Add(this);
        }
    }

    public class Renderer : Component
    {
        [SerializeField]
        private bool m_Enabled = true;
        [SerializeField]
        private Material m_Material;

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        /// <summary>
        /// Returns the stored material itself, shared with anything else that holds it, whereas
        /// Unity's getter gives the renderer its own copy of the shared material on first use.
        /// </summary>
        public Material material
        {
            get { return m_Material; }
            set { m_Material = value; }
        }
    }

    public sealed class SpriteRenderer : Renderer
    {
        [SerializeField]
        private Color m_Color = Color.white;

        public Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }
    }

    public sealed class MeshRenderer : Renderer
    {
    }

    public sealed class TextMesh : Component
    {
        [SerializeField]
        private string m_Text = string.Empty;
        [SerializeField]
        private Font m_Font;
        [SerializeField]
        private float m_CharacterSize = 1f;
        [SerializeField]
        private Color m_Color = Color.white;

        public string text
        {
            get { return m_Text; }
            set { m_Text = value; }
        }

        public Font font
        {
            get { return m_Font; }
            set { m_Font = value; }
        }

        public float characterSize
        {
            get { return m_CharacterSize; }
            set { m_CharacterSize = value; }
        }

        public Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }
    }

    public sealed class ParticleSystem : Component
    {
        private bool m_IsPlaying;

        public bool isPlaying
        {
            get { return m_IsPlaying; }
        }

        /// <summary>
        /// isPlaying stays true until Stop is called, whereas in Unity a non-looping system stops
        /// playing once its duration has run out and its particles are gone.
        /// </summary>
        public void Play()
        {
            m_IsPlaying = true;
        }

        public void Stop()
        {
            m_IsPlaying = false;
        }
    }
}
