// Stands in for the Unity engine's math types (UnityEngine.Bounds); not the real library.
using System;

namespace UnityEngine {

	public struct Bounds {
		private Vector3 m_Center;
		private Vector3 m_Extents;

		public Bounds(Vector3 center, Vector3 size) {
			m_Center = center;
			m_Extents = size * 0.5f;
		}

		/// <summary>
		/// Read-only here; Unity also lets center, size, extents, min and max be set.
		/// </summary>
		public Vector3 center { get { return m_Center; } }

		public Vector3 size { get { return m_Extents * 2f; } }

		public Vector3 extents { get { return m_Extents; } }

		public Vector3 min { get { return m_Center - m_Extents; } }
		public Vector3 max { get { return m_Center + m_Extents; } }

		public void Encapsulate(Vector3 point) {
			Vector3 lo = min, hi = max;
			lo = new Vector3(Math.Min(lo.x, point.x), Math.Min(lo.y, point.y), Math.Min(lo.z, point.z));
			hi = new Vector3(Math.Max(hi.x, point.x), Math.Max(hi.y, point.y), Math.Max(hi.z, point.z));
			m_Extents = (hi - lo) * 0.5f;
			m_Center = lo + m_Extents;
		}

		// Slab test; distance is 0 when the ray starts inside the box.
		public bool IntersectRay(Ray ray, out float distance) {
			distance = 0f;
			Vector3 o = ray.origin, d = ray.direction, lo = min, hi = max;
			float tMin = float.NegativeInfinity, tMax = float.PositiveInfinity;
			if (!Slab(o.x, d.x, lo.x, hi.x, ref tMin, ref tMax)) return false;
			if (!Slab(o.y, d.y, lo.y, hi.y, ref tMin, ref tMax)) return false;
			if (!Slab(o.z, d.z, lo.z, hi.z, ref tMin, ref tMax)) return false;
			if (tMax < 0f) return false;
			distance = Math.Max(tMin, 0f);
			return true;
		}

		private static bool Slab(float o, float d, float lo, float hi, ref float tMin, ref float tMax) {
			if (Math.Abs(d) < 1E-12f) return o >= lo && o <= hi;
			float t1 = (lo - o) / d, t2 = (hi - o) / d;
			if (t1 > t2) {
				float t = t1;
				t1 = t2;
				t2 = t;
			}
			if (t1 > tMin) tMin = t1;
			if (t2 < tMax) tMax = t2;
			return tMin <= tMax;
		}
	}
}
