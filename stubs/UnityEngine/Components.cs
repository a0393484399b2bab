// Stands in for the Unity 4 engine's built-in components: renderers, colliders, audio, particles and camera (no drawing, no sound: the host prints what plays).
using System;
using System.Collections.Generic;

namespace UnityEngine {

	public class Material : Object {
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		public void SetColor(string propertyName, Color color) { colors[propertyName] = color; }
		public Color GetColor(string propertyName) { Color c; return colors.TryGetValue(propertyName, out c) ? c : Color.white; }
		internal Material Copy() {
			Material m = new Material();
			foreach (KeyValuePair<string, Color> c in colors) m.colors[c.Key] = c.Value;
			return m;
		}
	}

	public class Renderer : Component {
		public bool enabled = true;
		/// <summary>Host data: the drawn size before scaling.</summary>
		public Vector3 size;
		Material ownMaterial;
		public Material material { get { return ownMaterial ?? (ownMaterial = new Material()); } }
		public Bounds bounds {
			get {
				Vector3 s = transform.lossyScale;
				return new Bounds(transform.position, new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), Math.Abs(size.z * s.z)));
			}
		}
	}

	public class MeshRenderer : Renderer { }

	public class Collider : Component {
		bool on = true;
		/// <summary>Turning it off takes it out of the trigger checks at once (no exit is sent), so turning it on again while it overlaps gives a fresh enter, as in the engine.</summary>
		public bool enabled { get { return on; } set { if (!value) Host.Untouch(this); on = value; } }
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}

	public sealed class BoxCollider : Collider {
		public Vector3 center, size = Vector3.one;
		public override Bounds bounds {
			get {
				Vector3 s = transform.lossyScale;
				return new Bounds(transform.TransformPoint(center), new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), Math.Abs(size.z * s.z)));
			}
		}
	}

	/// <summary>Its box is its object's renderer bounds.</summary>
	public sealed class MeshCollider : Collider {
		public override Bounds bounds { get { return renderer != null ? renderer.bounds : base.bounds; } }
	}

	public sealed class AudioClip : Object {
		public AudioClip(string name) { this.name = name; }
	}

	public sealed class AudioSource : Behaviour {
		public AudioClip clip;
		public float pitch = 1, volume = 1;
		public bool isPlaying { get; private set; }
		/// <summary>Host record: every clip this source has played.</summary>
		public readonly List<string> played = new List<string>();

		void Record(AudioClip c) {
			if (c == null) return;
			played.Add(c.name);
			Host.Print("sound: " + c.name);
		}

		public void Play() { isPlaying = true; Record(clip); }
		public void Stop() { isPlaying = false; }
		public void Pause() { isPlaying = false; }
		public void PlayOneShot(AudioClip clip) { Record(clip); }
		public void PlayOneShot(AudioClip clip, float volumeScale) { Record(clip); }
	}

	public sealed class AudioListener : Behaviour {
		public static bool pause;
	}

	public class ParticleEmitter : Component {
		public float minEmission;
		/// <summary>Host record: how many bursts were emitted.</summary>
		public int emitCount;
		public bool emit;
		public void Emit() { emitCount++; Host.Print("particles: " + name); }
	}

	public sealed class ParticleSystem : Component {
		public void Play() { }
		public void Stop() { }
	}

	public sealed class Camera : Behaviour {
		public Rect rect = new Rect(0, 0, 1, 1);
		public float orthographicSize = 1, nearClipPlane = 0.3f;

		/// <summary>Orthographic: viewport (0..1) to world through the camera's position, size and aspect.</summary>
		public Vector3 ViewportToWorldPoint(Vector3 position) {
			float aspect = Screen.width * rect.width / (Screen.height * rect.height);
			Vector3 p = transform.position;
			return new Vector3(p.x + (position.x - 0.5f) * 2 * orthographicSize * aspect, p.y + (position.y - 0.5f) * 2 * orthographicSize, p.z + position.z);
		}
	}

	public sealed class TextMesh : Component { }
	public sealed class GUIStyle { }
}
