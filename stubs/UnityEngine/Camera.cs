// Stand-in for the Unity engine's Camera (not the real library): a perspective camera with a
// vertical field of view that turns screen pixels into rays and world points into pixels.
using System.Linq;

namespace UnityEngine
{
	public enum CameraClearFlags { Nothing }

	public sealed class Camera : Behaviour
	{
		public const float nearClipPlane = 0.3f;
		public float fieldOfView { get; set; } = 60f;
		public CameraClearFlags clearFlags { get; set; }

		public static Camera main {
			get {
				return Engine.components.OfType<Camera>()
					.FirstOrDefault(c => !c.destroyed && c.isActiveAndEnabled && c.CompareTag("MainCamera"));
			}
		}

		public int pixelWidth { get { return Screen.width; } }
		public int pixelHeight { get { return Screen.height; } }
		public float aspect { get { return (float)pixelWidth / pixelHeight; } }

		float TanHalf { get { return Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); } }

		public Ray ScreenPointToRay(Vector3 position) {
			float x = (2f * position.x / pixelWidth - 1f) * TanHalf * aspect;
			float y = (2f * position.y / pixelHeight - 1f) * TanHalf;
			Vector3 direction = transform.rotation * new Vector3(x, y, 1f);
			return new Ray(transform.position + direction * nearClipPlane, direction);
		}

		/// <summary>Host-side: the pixel (x, y) and depth (z) of a world point.</summary>
		public Vector3 WorldToScreenPoint(Vector3 position) {
			Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			if (p.z <= 0f) return new Vector3(-1f, -1f, p.z);
			float x = p.x / (p.z * TanHalf * aspect);
			float y = p.y / (p.z * TanHalf);
			return new Vector3((x + 1f) * 0.5f * pixelWidth, (y + 1f) * 0.5f * pixelHeight, p.z);
		}
	}
}
