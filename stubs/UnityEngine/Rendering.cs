// Stand-in for the Unity engine (UnityEngine): camera, rendering and sound kept as values (AudioSource.Play prints the clip).
using System;

namespace UnityEngine {
	public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

	// Orthographic mapping around the camera's position.
	public class Camera : Behaviour {
		public bool orthographic { get; set; } = true;
		public float orthographicSize { get; set; } = 5;
		public Color backgroundColor { get; set; } = new Color(0.19215687f, 0.3019608f, 0.4745098f, 0);
		public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
		public float aspect => (float)Screen.width / Screen.height;

		// The first enabled camera on an active object tagged "MainCamera".
		public static Camera main {
			get {
				foreach (var g in World.Live())
					if (g.activeInHierarchy && g.tag == "MainCamera")
						foreach (var c in g.GetComponents<Camera>()) if (c.enabled) return c;
				return null;
			}
		}

		/// <summary>
		/// This stub always maps orthographically and ignores the camera's rotation, even when
		/// orthographic is false, whereas Unity projects in perspective then. WorldToScreenPoint
		/// does the same.
		/// </summary>
		public Vector3 ViewportToWorldPoint(Vector3 v) {
			Vector3 p = transform.position;
			return new Vector3(p.x + (v.x - 0.5f) * 2 * orthographicSize * aspect, p.y + (v.y - 0.5f) * 2 * orthographicSize, p.z + v.z);
		}
		public Vector3 ScreenToViewportPoint(Vector3 s) => new Vector3(s.x / Screen.width, s.y / Screen.height, s.z);
		public Vector3 ScreenToWorldPoint(Vector3 s) => ViewportToWorldPoint(ScreenToViewportPoint(s));
		public Vector3 WorldToScreenPoint(Vector3 w) {
			Vector3 p = transform.position;
			return new Vector3(((w.x - p.x) / (2 * orthographicSize * aspect) + 0.5f) * Screen.width,
				((w.y - p.y) / (2 * orthographicSize) + 0.5f) * Screen.height, w.z - p.z);
		}
	}

	public class Sprite : Object { }

	public class Shader : Object {
		/// <summary>
		/// Any name gives a new shader in this stub, unlike Unity, which returns null for a shader
		/// it cannot find.
		/// </summary>
		public static Shader Find(string name) => new Shader { name = name };
	}

	public class Material : Object {
		public Material(Shader shader) { this.shader = shader; name = shader?.name ?? ""; }
		public Shader shader { get; set; }
		public Color color { get; set; } = Color.white;
	}

	public class Renderer : Component {
		Material mat;
		public bool enabled { get; set; } = true;
		public int sortingOrder { get; set; }
		public Material material { get => mat ??= new Material(Shader.Find("Sprites/Default")); set => mat = value; }
	}

	public class SpriteRenderer : Renderer {
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
	}

	public class LineRenderer : Renderer {
		Vector3[] points = new Vector3[2];
		public Color startColor { get; set; } = Color.white;
		public Color endColor { get; set; } = Color.white;
		public void SetPosition(int index, Vector3 position) => points[index] = position;
		public Vector3 GetPosition(int index) => points[index];
	}

	public class ParticleSystem : Component {
		public bool isPlaying { get; private set; }
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
	}

	public class Canvas : Behaviour {
		public float scaleFactor { get; set; } = 1;
	}

	// Colour and alpha a UI graphic is drawn with; alpha is the colour's a.
	public class CanvasRenderer : Component {
		Color color = Color.white;
		public Color GetColor() => color;
		public void SetColor(Color c) => color = c;
		public float GetAlpha() => color.a;
		public void SetAlpha(float alpha) => color.a = alpha;
	}

	public class CanvasGroup : Behaviour {
		public float alpha { get; set; } = 1;
		public bool interactable { get; set; } = true;
		public bool blocksRaycasts { get; set; } = true;
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour {
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1;
		public float pitch { get; set; } = 1;
		public void Play() { if (clip != null) Console.WriteLine("[sound] " + clip.name); }
	}

	public class TextAsset : Object {
		public TextAsset() { }
		public TextAsset(string text) { this.text = text; }
		public string text { get; } = "";
	}
}
