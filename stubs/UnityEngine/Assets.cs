// Stand-in for UnityEngine's rendering, animation and sound types (not Unity): Material, Shader,
// Texture2D, Mesh, Renderer, Camera, ParticleSystem, Animator, AudioSource and AudioClip keep what
// is set on them and draw or play nothing; ScriptableObject.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	/// <summary>
	/// Keeps what is set on materials, textures, renderers, cameras, particle systems, animators
	/// and audio sources, and renders, animates and plays nothing. Whether a particle system or
	/// audio source is playing is computed by comparing its start time with Time.time or
	/// Time.unscaledTime.
	/// </summary>
	public class ScriptableObject : Object { }

	public class Shader : Object {
		private static readonly Dictionary<string, object> globals = new Dictionary<string, object>();

		/// <summary>
		/// Always true here; in Unity it depends on whether the graphics hardware can run the
		/// shader.
		/// </summary>
		public bool isSupported { get { return true; } }
		public static void SetGlobalFloat(string _name, float _value) { globals[_name] = _value; }
		public static void SetGlobalVector(string _name, Vector4 _value) { globals[_name] = _value; }
	}

	public class Material : Object {
		[SerializeField] private Shader m_shader;
		[SerializeField] private Color m_color = Color.white;
		[SerializeField] private Texture m_mainTexture;
		[SerializeField] private int m_renderQueue = 2000;
		[NonSerialized] private Dictionary<string, object> properties = new Dictionary<string, object>();

		private Material() { }
		public Material(Shader _shader) { m_shader = _shader; }
		public Material(Material _source) {
			m_shader = _source.m_shader;
			m_color = _source.m_color;
			m_mainTexture = _source.m_mainTexture;
			m_renderQueue = _source.m_renderQueue;
			properties = new Dictionary<string, object>(_source.properties);
			name = _source.name;
		}

		public Shader shader { get { return m_shader; } set { m_shader = value; } }
		public Color color { get { return m_color; } set { m_color = value; } }
		public Texture mainTexture { get { return m_mainTexture; } set { m_mainTexture = value; } }
		public Vector2 mainTextureScale { get; set; } = Vector2.one;
		public Vector2 mainTextureOffset { get; set; }
		public int renderQueue { get { return m_renderQueue; } set { m_renderQueue = value; } }

		public void SetColor(string _name, Color _value) { if (_name == "_Color") { m_color = _value; } properties[_name] = _value; }
		public void SetTexture(string _name, Texture _value) { if (_name == "_MainTex") { m_mainTexture = _value; } properties[_name] = _value; }
		public void SetFloat(string _name, float _value) { properties[_name] = _value; }
		public void SetVector(string _name, Vector4 _value) { properties[_name] = _value; }
		public void SetTextureOffset(string _name, Vector2 _value) { properties[_name + "_Offset"] = _value; }
		public void SetTextureScale(string _name, Vector2 _value) { properties[_name + "_Scale"] = _value; }
	}

	public class Texture : Object {
		[SerializeField] protected int m_width = 1;
		[SerializeField] protected int m_height = 1;
		public virtual int width { get { return m_width; } set { m_width = value; } }
		public virtual int height { get { return m_height; } set { m_height = value; } }
		public int anisoLevel { get; set; }
	}

	public class Texture2D : Texture {
		[SerializeField] private Color[] m_pixels;

		private Texture2D() : this(1, 1) { }
		public Texture2D(int _width, int _height) {
			m_width = _width;
			m_height = _height;
			m_pixels = new Color[_width * _height];
		}

		private Color[] pixels {
			get {
				if (m_pixels == null || m_pixels.Length != m_width * m_height) {
					m_pixels = new Color[m_width * m_height];
				}
				return m_pixels;
			}
		}

		public Color[] GetPixels() { return (Color[])pixels.Clone(); }
		public void SetPixels(Color[] _colors) { Array.Copy(_colors, pixels, Math.Min(_colors.Length, pixels.Length)); }
		public Color32[] GetPixels32() { return Array.ConvertAll(pixels, (Color _c) => (Color32)_c); }
		public void SetPixels32(Color32[] _colors) { SetPixels(Array.ConvertAll(_colors, (Color32 _c) => (Color)_c)); }
		public bool Resize(int _width, int _height) {
			m_width = _width;
			m_height = _height;
			m_pixels = new Color[_width * _height];
			return true;
		}
		/// <summary>
		/// Does nothing here; Unity's Apply uploads the pixels set since the last call to the GPU.
		/// </summary>
		public void Apply() { }
	}

	public class Mesh : Object {
		public Vector2[] uv { get; set; } = new Vector2[0];
	}

	public class MeshFilter : Component {
		[SerializeField] private Mesh m_mesh;
		public Mesh mesh {
			get {
				if (m_mesh == null) {
					m_mesh = new Mesh();
				}
				return m_mesh;
			}
			set { m_mesh = value; }
		}
	}

	public class Renderer : Component {
		[SerializeField] private Material m_sharedMaterial;
		[SerializeField] private bool m_Enabled = true;
		[NonSerialized] private Material m_instance;

		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		public Material sharedMaterial { get { return m_instance ?? m_sharedMaterial; } set { m_sharedMaterial = value; m_instance = null; } }
		public Material material {
			get {
				if (m_instance == null && m_sharedMaterial != null) {
					m_instance = new Material(m_sharedMaterial);
					m_instance.name = m_sharedMaterial.name + " (Instance)";
				}
				return m_instance;
			}
			set { m_sharedMaterial = value; m_instance = value; }
		}
	}

	public class MeshRenderer : Renderer { }

	public class Camera : Behaviour {
		public float fieldOfView { get; set; } = 60f;
		public float farClipPlane { get; set; } = 1000f;
		[field: SerializeField] public bool orthographic { get; set; }
		[field: SerializeField] public float orthographicSize { get; set; } = 5f;
		public float aspect { get { return (float)Screen.width / Screen.height; } }

		/// <summary>
		/// Unity returns the first enabled camera tagged MainCamera, or null if there is none; this
		/// stub instead falls back to the first camera found, whether enabled or not.
		/// </summary>
		public static Camera main {
			get {
				Camera any = null;
				foreach (Object o in Scene.findAll(typeof(Camera))) {
					Camera c = (Camera)o;
					if (c.enabled && c.tag == "MainCamera") {
						return c;
					}
					any = any ?? c;
				}
				return any;
			}
		}

		/// Maps a screen point to the world on the plane _screen.z in front of the camera.
		public Vector3 ScreenToWorldPoint(Vector3 _screen) {
			float halfHeight = orthographic ? orthographicSize : _screen.z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			float x = (_screen.x / Screen.width * 2f - 1f) * halfHeight * aspect;
			float y = (_screen.y / Screen.height * 2f - 1f) * halfHeight;
			return transform.TransformPoint(new Vector3(x, y, _screen.z));
		}
	}

	public class ParticleSystem : Component {
		public struct Particle {
			public Vector3 position { get; set; }
			public Vector3 axisOfRotation { get; set; }
			public float rotation { get; set; }
			public float size { get; set; }
			public Color32 color { get; set; }
		}

		[SerializeField] private float m_duration = 1f;
		[SerializeField] private float m_startLifetime = 1f;
		[SerializeField] private bool m_loop;
		[SerializeField] private bool m_playOnAwake;
		[NonSerialized] private float startedAt = -1f;
		[NonSerialized] private Particle[] particles = new Particle[0];

		public bool enableEmission { get; set; } = true;
		public int maxParticles { get; set; } = 1000;
		public Color startColor { get; set; } = Color.white;
		public float startLifetime { get { return m_startLifetime; } set { m_startLifetime = value; } }
		public float time { get { return startedAt < 0f ? 0f : Time.time - startedAt; } set { startedAt = Time.time - value; } }
		public bool isPlaying { get { return startedAt >= 0f && (m_loop || time < m_duration); } }

		internal override void onLiveInternal() {
			if (m_playOnAwake) {
				Play();
			}
		}

		public void Play() { startedAt = Time.time; }
		/// <summary>
		/// Unity emits _count particles; here no particle is created, and the call only starts the
		/// clock if the system had not been started.
		/// </summary>
		public void Emit(int _count) { if (startedAt < 0f) { startedAt = Time.time; } }
		public bool IsAlive(bool _withChildren) { return startedAt >= 0f && (m_loop || time < m_duration + m_startLifetime); }
		public void SetParticles(Particle[] _particles, int _size) {
			particles = new Particle[Mathf.Min(_size, _particles.Length)];
			Array.Copy(_particles, particles, particles.Length);
		}
	}

	public class Animator : Behaviour {
		[NonSerialized] private readonly Dictionary<int, object> parameters = new Dictionary<int, object>();

		public static int StringToHash(string _name) {
			unchecked {
				int hash = (int)2166136261;
				foreach (char c in _name) {
					hash = (hash ^ c) * 16777619;
				}
				return hash;
			}
		}

		public void SetBool(int _id, bool _value) { parameters[_id] = _value; }
		public void SetBool(string _name, bool _value) { SetBool(StringToHash(_name), _value); }
		public void SetFloat(int _id, float _value) { parameters[_id] = _value; }
		public void SetFloat(string _name, float _value) { SetFloat(StringToHash(_name), _value); }
		public void SetInteger(int _id, int _value) { parameters[_id] = _value; }
		public void SetInteger(string _name, int _value) { SetInteger(StringToHash(_name), _value); }
		public void SetTrigger(int _id) { parameters[_id] = true; }
		public void SetTrigger(string _name) { SetTrigger(StringToHash(_name)); }
	}

	public class AudioClip : Object {
		[SerializeField] private float m_length = 1f;
		public float length { get { return m_length; } }
	}

	/// Plays nothing; keeps the clip, volume and whether it is playing on the unscaled clock.
	public class AudioSource : Behaviour {
		[SerializeField] private AudioClip m_clip;
		[SerializeField] private float m_volume = 1f;
		[SerializeField] private bool m_loop;
		[SerializeField] private bool m_playOnAwake;
		[NonSerialized] private float startedAt = -1f;

		/// Every clip any source started, newest last, for the host and tests to read.
		public static readonly List<string> played = new List<string>();

		public AudioClip clip { get { return m_clip; } set { m_clip = value; } }
		public float volume { get { return m_volume; } set { m_volume = Mathf.Clamp01(value); } }
		public bool loop { get { return m_loop; } set { m_loop = value; } }

		public float time {
			get {
				if (startedAt < 0f) {
					return 0f;
				}
				float t = Time.unscaledTime - startedAt;
				return m_loop && m_clip != null && m_clip.length > 0f ? t % m_clip.length : t;
			}
			set { startedAt = Time.unscaledTime - value; }
		}

		public bool isPlaying {
			get { return startedAt >= 0f && (m_loop || (m_clip != null && Time.unscaledTime - startedAt < m_clip.length)); }
		}

		internal override void onEnableInternal() {
			if (m_playOnAwake && startedAt < 0f) {
				Play();
			}
		}

		public void Play() {
			startedAt = Time.unscaledTime;
			played.Add(m_clip == null ? "" : m_clip.name);
		}

		public void Stop() { startedAt = -1f; }
		public void PlayOneShot(AudioClip _clip) { played.Add(_clip == null ? "" : _clip.name); }

		public static void PlayClipAtPoint(AudioClip _clip, Vector3 _position) { played.Add(_clip == null ? "" : _clip.name); }
	}
}
