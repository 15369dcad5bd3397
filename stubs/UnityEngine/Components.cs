// Stand-in of the engine's components, textures and raycasts: plain state the host prints, with the
// sounds and animation clips the scripts play written to the log.
using System;
using StbImageSharp;

namespace UnityEngine {
	public class Material : Object {
		public Texture mainTexture;
		public Vector2 mainTextureScale = new Vector2(1f, 1f);

		public Material(string name) {
			this.name = name;
		}
	}

	public class Renderer : Component {
		public Material material = new Material("default");
	}

	public class Texture : Object {
	}

	public class Texture2D : Texture {
		public int width;
		public int height;
		private byte[] pixels;

		public Texture2D(int width, int height) {
			this.width = width;
			this.height = height;
		}

		public bool LoadImage(byte[] data) {
			ImageResult image = ImageResult.FromMemory(data, ColorComponents.RedGreenBlueAlpha);
			width = image.Width;
			height = image.Height;
			pixels = image.Data;
			return true;
		}

		public Color GetPixel(int x, int y) {
			int i = ((height - 1 - y) * width + x) * 4;
			return new Color32(pixels[i], pixels[i + 1], pixels[i + 2], pixels[i + 3]);
		}
	}

	public static class Resources {
		/// <summary>
		/// Unity gives null where no asset exists; here any path, of any type asked below, gives a
		/// new 1 by 1 Texture2D named after the path.
		/// </summary>
		public static Object Load(string path) {
			Texture2D blank = new Texture2D(1, 1);
			blank.name = path;
			return blank;
		}

		public static Object Load(string path, Type type) {
			return Load(path);
		}
	}

	public class Animation : Component {
		public string lastClip;

		public void Play(string clip) {
			lastClip = clip;
			Engine.Log("animation " + gameObject.name + " " + clip);
		}
	}

	public class AudioClip : Object {
		public AudioClip(string name) {
			this.name = name;
		}
	}

	public class AudioSource : Component {
		public float pitch = 1f;

		public void PlayOneShot(AudioClip clip) {
			Engine.Log("sound " + clip.name);
		}
	}

	public class TextMesh : Component {
		public string text = "";
	}

	public class GUIText : Behaviour {
		public string text = "";
		public Vector2 pixelOffset;
	}

	public class GUITexture : Behaviour {
		public Rect pixelInset;

		public bool HitTest(Vector3 screenPosition) {
			return pixelInset.Contains(screenPosition);
		}

		public bool HitTest(Vector3 screenPosition, Camera camera) {
			return HitTest(screenPosition);
		}
	}

	public class ParticleEmitter : Component {
		public bool emit;
		public int emitted;

		public void Emit() {
			emitted++;
		}
	}

	public class Collider : Component {
		public Rect rect;
	}

	public class Camera : Behaviour {
		public static Camera main {
			get {
				GameObject o = GameObject.FindGameObjectWithTag("MainCamera");
				return o == null ? null : o.GetComponent<Camera>();
			}
		}

		public Ray ScreenPointToRay(Vector3 position) {
			Ray ray = new Ray();
			ray.origin = position;
			return ray;
		}
	}

	public static class Physics {
		/// <summary>
		/// Unlike Unity's 3D cast, a hit here is the first active object whose Collider rect
		/// contains the ray's origin, which is the screen point.
		/// </summary>
		public static bool Raycast(Ray ray, out RaycastHit hit) {
			hit = new RaycastHit();
			foreach(GameObject o in Engine.objects) {
				Collider c = o.GetComponent<Collider>();
				if(o.activeSelf && c != null && c.rect.Contains(ray.origin)) {
					hit.transform = o.transform;
					return true;
				}
			}
			return false;
		}
	}
}
