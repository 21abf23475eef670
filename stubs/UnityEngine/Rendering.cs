// Stand-in for the Unity engine's rendering and audio objects (not the real library): blank
// placeholders that keep what the scripts set, since nothing is drawn or heard here.
namespace UnityEngine
{
	public sealed class Mesh : Object { }

	public class Texture : Object { }

	public sealed class Texture2D : Texture
	{
		byte[] data = new byte[0];

		public Texture2D(int width, int height) { }

		public bool LoadImage(byte[] data) {
			this.data = data;
			return true;
		}

		public byte[] EncodeToPNG() { return data; }
	}

	public sealed class Sprite : Object { }

	public class Material : Object
	{
		public Material() { }

		public Material(Material source) { mainTexture = source == null ? null : source.mainTexture; }

		public Texture mainTexture { get; set; }
	}

	public sealed class MeshFilter : Component
	{
		public Mesh mesh { get; set; }
	}

	public class Renderer : Component
	{
		public Material material { get; set; }
		public Material[] materials { get; set; }

		/// <summary>The transform's box: its world position and scale.</summary>
		public Bounds bounds {
			get {
				Vector3 s = transform.lossyScale;
				return new Bounds(transform.position, new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)));
			}
		}
	}

	public class MeshRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer { }

	public sealed class TextMesh : Component
	{
		public string text { get; set; }
		public Color color { get; set; }
	}

	public sealed class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = true; }

		public void Stop() { isPlaying = false; }

		public void Simulate(float t, bool withChildren) { }
	}

	public sealed class AudioSource : Behaviour
	{
		public float volume { get; set; } = 1f;

		public void Play() { }

		public void Stop() { }
	}
}
