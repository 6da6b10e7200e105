// Stand-in for Unity 4's built-in components (AudioSource/AudioListener, Camera, Collider/Collider2D, Rigidbody2D, Renderer, MeshFilter, ParticleSystem) and GUI: state kept, no sound, physics or drawing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class AudioSource : Behaviour
	{
		internal bool m_playing;
		internal float m_delay;
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public bool mute;
		public bool playOnAwake = true;
		public bool ignoreListenerPause;
		public bool ignoreListenerVolume;
		public float time;
		public int priority = 128;

		// Playing until the clip's length has passed (blank clips are 0 s long); looping plays on.
		public bool isPlaying { get { return m_playing && clip != null; } }

		public void Play() { m_playing = true; m_delay = 0f; time = 0f; }
		public void Play(ulong delay) { Play(); m_delay = delay / 44100f; }
		public void PlayDelayed(float delay) { Play(); m_delay = delay; }
		/// <summary>
		/// Does nothing here, unlike Unity, which plays the clip over the current sound.
		/// </summary>
		public void PlayOneShot(AudioClip clip) { }
		public void PlayOneShot(AudioClip clip, float volumeScale) { }
		public void Pause() { m_paused = m_playing; m_playing = false; }
		public void Stop() { m_playing = false; m_paused = false; time = 0f; }
		bool m_paused;

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }

		internal void Tick(float dt)
		{
			if (!m_playing || clip == null) return;
			if (AudioListener.pause && !ignoreListenerPause) return;
			if (m_delay > 0f) { m_delay -= dt; return; }
			time += dt * Math.Abs(pitch);
			if (time >= clip.length)
			{
				if (loop) time = clip.length > 0f ? time % clip.length : 0f;
				else { m_playing = false; time = 0f; }
			}
		}
	}

	public sealed class AudioListener : Behaviour
	{
		public static bool pause;
		public static float volume = 1f;
	}

	public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

	public sealed class Camera : Behaviour
	{
		public bool orthographic = true;
		public float orthographicSize = 1f;
		public float fieldOfView = 60f;
		public float nearClipPlane = -10f, farClipPlane = 10f;
		public float depth;
		public int cullingMask = -1;
		public Color backgroundColor = Color.black;
		public CameraClearFlags clearFlags = CameraClearFlags.SolidColor;
		public RenderTexture targetTexture;
		public Rect rect = new Rect(0f, 0f, 1f, 1f);

		/// <summary>
		/// Picks the first camera tagged MainCamera without checking enabled, whereas Unity takes
		/// the first enabled one.
		/// </summary>
		public static Camera main { get { foreach (Camera c in Object.FindObjectsOfType<Camera>()) if (c.tag == "MainCamera") return c; return null; } }
		public static Camera current;
		public static Camera[] allCameras { get { return Object.FindObjectsOfType<Camera>(); } }

		public float pixelWidth { get { return targetTexture != null ? targetTexture.width : Screen.width * rect.width; } }
		public float pixelHeight { get { return targetTexture != null ? targetTexture.height : Screen.height * rect.height; } }
		public Rect pixelRect { get { return new Rect(0f, 0f, pixelWidth, pixelHeight); } }
		public float aspect { get { return pixelHeight > 0f ? pixelWidth / pixelHeight : 1f; } }

		// Orthographic mapping: the view is 2*orthographicSize high, centred on the camera.
		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 l = transform.InverseTransformPoint(p);
			float h = orthographicSize, w = orthographicSize * aspect;
			return new Vector3((l.x / w + 1f) * 0.5f, (l.y / h + 1f) * 0.5f, l.z);
		}
		/// <summary>
		/// Ignores orthographic and fieldOfView, so perspective cameras map as orthographic ones
		/// here, unlike Unity.
		/// </summary>
		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			float h = orthographicSize, w = orthographicSize * aspect;
			return transform.TransformPoint(new Vector3((v.x * 2f - 1f) * w, (v.y * 2f - 1f) * h, v.z));
		}
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 v = WorldToViewportPoint(p);
			return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z);
		}
		public Vector3 ScreenToWorldPoint(Vector3 s)
		{
			return ViewportToWorldPoint(new Vector3(pixelWidth > 0f ? s.x / pixelWidth : 0f, pixelHeight > 0f ? s.y / pixelHeight : 0f, s.z));
		}
		public Vector3 ScreenToViewportPoint(Vector3 s) { return new Vector3(s.x / pixelWidth, s.y / pixelHeight, s.z); }
		public Vector3 ViewportToScreenPoint(Vector3 v) { return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z); }
		public void Render() { }
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		/// <summary>
		/// A zero-size box at the object's position, whereas Unity gives the collider's world-space
		/// bounding box; Renderer.bounds does the same here.
		/// </summary>
		public virtual Bounds bounds
		{
			get { return new Bounds(m_gameObject != null ? transform.position : Vector3.zero, Vector3.zero); }
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;
		public override Bounds bounds
		{
			get
			{
				Bounds b = new Bounds(transform.TransformPoint(center), Vector3.zero);
				b.Encapsulate(transform.TransformPoint(center - size * 0.5f));
				b.Encapsulate(transform.TransformPoint(center + size * 0.5f));
				return b;
			}
		}
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger;
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 center = Vector2.zero;
		public Vector2 size = Vector2.one;
	}

	public class Collision2D
	{
		public Collider2D collider;
		public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	public enum ForceMode2D { Force = 0, Impulse = 1 }

	// No physics is simulated: forces only accumulate into velocity.
	public sealed class Rigidbody2D : Component
	{
		bool m_awake = true;
		public bool isKinematic;
		public float gravityScale = 1f;
		public float mass = 1f;
		public Vector2 velocity;
		public float angularVelocity;
		public void AddForce(Vector2 force) { AddForce(force, ForceMode2D.Force); }
		public void AddForce(Vector2 force, ForceMode2D mode)
		{
			m_awake = true;
			velocity += mode == ForceMode2D.Impulse ? force / mass : force / mass * Time.fixedDeltaTime;
		}
		public bool IsAwake() { return m_awake; }
		public bool IsSleeping() { return !m_awake; }
		public void Sleep() { m_awake = false; }
		public void WakeUp() { m_awake = true; }
	}

	public class Renderer : Component
	{
		Material m_shared;
		bool m_instanced;
		public bool enabled = true;
		public int sortingOrder;
		public string sortingLayerName = "Default";
		public bool isVisible { get { return enabled && m_gameObject != null && m_gameObject.activeInHierarchy; } }

		// Reading material makes this renderer's own copy of the shared one, as Unity does.
		public Material material
		{
			get
			{
				if (!m_instanced)
				{
					m_shared = m_shared != null ? new Material(m_shared) : new Material();
					m_instanced = true;
				}
				return m_shared;
			}
			set { m_shared = value; m_instanced = true; }
		}
		public Material sharedMaterial { get { return m_shared; } set { m_shared = value; m_instanced = false; } }
		/// <summary>
		/// Only the first element is kept, unlike Unity, which keeps every material of the array.
		/// </summary>
		public Material[] materials { get { return new Material[] { material }; } set { material = value != null && value.Length > 0 ? value[0] : null; } }
		public Material[] sharedMaterials { get { return m_shared != null ? new Material[] { m_shared } : new Material[0]; } set { sharedMaterial = value != null && value.Length > 0 ? value[0] : null; } }
		public Bounds bounds { get { return new Bounds(m_gameObject != null ? transform.position : Vector3.zero, Vector3.zero); } }
	}

	public class MeshRenderer : Renderer { }

	public sealed class MeshFilter : Component
	{
		Mesh m_mesh;
		public Mesh sharedMesh { get { return m_mesh; } set { m_mesh = value; } }
		public Mesh mesh { get { if (m_mesh == null) m_mesh = new Mesh(); return m_mesh; } set { m_mesh = value; } }
	}

	public sealed class ParticleSystem : Component
	{
		bool m_playing;
		public bool playOnAwake = true;
		public bool loop = true;
		public float duration = 5f;
		public float startDelay;
		public float emissionRate = 10f;
		public bool enableEmission = true;
		/// <summary>
		/// Stays 0 and Emit adds nothing; Pause clears isPlaying and sets isStopped, while a paused
		/// Unity system reports isPaused true and isStopped false.
		/// </summary>
		public int particleCount { get { return 0; } }
		public bool isPlaying { get { return m_playing; } }
		public bool isStopped { get { return !m_playing; } }
		public bool isPaused { get { return false; } }
		public void Play() { m_playing = true; }
		public void Play(bool withChildren) { m_playing = true; }
		public void Stop() { m_playing = false; }
		public void Stop(bool withChildren) { m_playing = false; }
		public void Pause() { m_playing = false; }
		public void Clear() { }
		public void Clear(bool withChildren) { }
		public void Emit(int count) { }
	}

	public sealed class GUIStyle
	{
		public int fontSize;
		public FontStyle fontStyle;
		public bool wordWrap;
		public GUIStyle() { }
		public GUIStyle(GUIStyle other) { if (other != null) { fontSize = other.fontSize; fontStyle = other.fontStyle; wordWrap = other.wordWrap; } }
	}

	// Immediate-mode GUI draws nothing here.
	public static class GUI
	{
		public static Color color = Color.white;
		public static int depth;
		public static void Label(Rect position, string text) { }
		public static void Label(Rect position, string text, GUIStyle style) { }
		/// <summary>
		/// Always false here, whereas Unity returns true on the frame the button is clicked.
		/// </summary>
		public static bool Button(Rect position, string text) { return false; }
		public static void DrawTexture(Rect position, Texture image) { }
	}
}
