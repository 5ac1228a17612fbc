// Stand-in of the Unity engine: assets (blank placeholders that keep what is given to them) and the
// rendering and audio components (state only). Camera.main makes a camera object when there is none.
using System.Text;

namespace UnityEngine
{
    public enum TextureFormat
    {
        ARGB32 = 5
    }

    public enum TextAnchor
    {
        UpperLeft,
        UpperCenter,
        UpperRight,
        MiddleLeft,
        MiddleCenter,
        MiddleRight,
        LowerLeft,
        LowerCenter,
        LowerRight
    }

    public abstract class Texture : Object
    {
    }

    public sealed class Texture2D : Texture
    {
        private byte[] _bytes = new byte[0];

        private Texture2D()
        {
        }

        public Texture2D(int width, int height)
        {
        }

        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height)
        {
        }

        public bool LoadImage(byte[] data)
        {
            _bytes = data ?? new byte[0];
            return true;
        }

        public byte[] EncodeToJPG()
        {
            // Gives back the bytes passed to LoadImage unchanged, where Unity encodes the
            // texture's pixels as JPEG.
            return _bytes;
        }
    }

    public sealed class Sprite : Object
    {
        private Sprite()
        {
        }
    }

    public sealed class AudioClip : Object
    {
    }

    public sealed class Material : Object
    {
        private Material()
        {
        }
    }

    public sealed class Font : Object
    {
        private Material _material;

        public Material material
        {
            get { return _material ?? (_material = (Material)SceneFiller.Asset(typeof(Material), name)); }
        }
    }

    public sealed class TextAsset : Object
    {
        private readonly byte[] _bytes;

        private TextAsset()
        {
            _bytes = new byte[0];
        }

        internal TextAsset(byte[] bytes)
        {
            _bytes = bytes;
        }

        public string text
        {
            get { return new UTF8Encoding(false).GetString(_bytes).TrimStart('\uFEFF'); }
        }
    }

    public sealed class AudioSource : Behaviour
    {
        private bool _playing;
        private float _end;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;

        public bool isPlaying
        {
            // Clips have no length here: a non-looping source counts as playing only while
            // Time.time is below its start plus delay, so after Play it is never playing, whereas
            // Unity reports it playing until the clip ends.
            get { return _playing && (object)clip != null && (loop || Time.time < _end); }
        }

        public void Play()
        {
            PlayDelayed(0f);
        }

        public void PlayDelayed(float delay)
        {
            _playing = true;
            _end = Time.time + delay;
        }

        public void Pause()
        {
            _playing = false;
        }

        public void Stop()
        {
            _playing = false;
        }
    }

    public sealed class ParticleSystem : Component
    {
    }

    public class Renderer : Component
    {
        public Material sharedMaterial { get; set; }
    }

    [RequireComponent(typeof(Renderer))]
    public sealed class TextMesh : Component
    {
        public string text { get; set; } = "";
        public Font font { get; set; }
        public TextAnchor anchor { get; set; }
        public int fontSize { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public sealed class Camera : Behaviour
    {
        private static Camera _main;

        public static Camera main
        {
            get { return _main ? _main : _main = new GameObject("Main Camera").AddComponent<Camera>(); }
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            // Returns the point unchanged, where Unity maps screen pixels into world space through
            // the camera's projection.
            return position;
        }
    }

    public sealed class Canvas : Behaviour
    {
        public float scaleFactor { get; set; } = 1f;
    }

    public sealed class GUIStyleState
    {
        public Color textColor { get; set; }
    }

    public sealed class GUIStyle
    {
        public GUIStyleState normal { get; set; } = new GUIStyleState();
    }
}
