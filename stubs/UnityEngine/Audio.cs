// Stand-in for the Unity engine (UnityEngine): audio. A clip is a name; a source knows which clip it
// plays and whether it is playing. Nothing is heard.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        private AudioClip()
        {
        }

        // Stand-in extra: a blank clip with that name (for the scene).
        public static AudioClip Create(string name)
        {
            AudioClip clip = new AudioClip();
            clip.name = name;
            return clip;
        }
    }

    public sealed class AudioSource : Behaviour
    {
        [SerializeField]
        private AudioClip m_Clip;
        [SerializeField]
        private bool m_Loop;
        [SerializeField]
        private bool m_PlayOnAwake = true;
        [SerializeField]
        private float m_Volume = 1f;
        private float m_Time;
        private bool m_IsPlaying;

        public AudioClip clip
        {
            get { return m_Clip; }
            set { m_Clip = value; }
        }

        public bool loop
        {
            get { return m_Loop; }
            set { m_Loop = value; }
        }

        public bool playOnAwake
        {
            get { return m_PlayOnAwake; }
            set { m_PlayOnAwake = value; }
        }

        public float volume
        {
            get { return m_Volume; }
            set { m_Volume = Mathf.Clamp01(value); }
        }

        public float time
        {
            get { return m_Time; }
            set { m_Time = value; }
        }

        // True from Play (with a clip, on an active and enabled source) until Stop or Pause.
        public bool isPlaying
        {
            get { return m_IsPlaying; }
        }

        public void Play()
        {
            if (!isActiveAndEnabled)
            {
                Debug.LogWarning("Can not play a disabled audio source");
                return;
            }
            m_IsPlaying = m_Clip != null;
        }

        public void Pause()
        {
            m_IsPlaying = false;
        }

        public void Stop()
        {
            m_IsPlaying = false;
            m_Time = 0f;
        }

        internal override void EngineEnable()
        {
            if (m_PlayOnAwake && m_Clip != null) m_IsPlaying = true;
        }

        internal override void EngineDisable()
        {
            m_IsPlaying = false;
        }
    }
}
