// Stand-in for the engine: Color, Rect, Ray, Bounds.
namespace UnityEngine
{
	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }

		public Color(float r, float g, float b) : this(r, g, b, 1f) { }

		public static Color red { get { return new Color(1f, 0f, 0f); } }
		public static Color green { get { return new Color(0f, 1f, 0f); } }
		public static Color blue { get { return new Color(0f, 0f, 1f); } }
		public static Color white { get { return new Color(1f, 1f, 1f); } }

		public static implicit operator Color(Vector4 v) { return new Color(v.x, v.y, v.z, v.w); }

		public override string ToString() { return string.Format(System.Globalization.CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a); }
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public struct Ray
	{
		Vector3 m_direction;

		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; m_direction = direction.normalized; }

		public Vector3 origin { get; set; }

		public Vector3 direction { get { return m_direction; } set { m_direction = value.normalized; } }

		public Vector3 GetPoint(float distance) { return origin + m_direction * distance; }
	}

	public struct Bounds
	{
		public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }

		public Vector3 center { get; set; }

		public Vector3 size { get; set; }

		/// <summary>
		/// extents is read-only here, unlike Unity, whose Bounds lets extents be set and resizes
		/// the box to match.
		/// </summary>
		public Vector3 extents { get { return size * 0.5f; } }

		public Vector3 min { get { return center - extents; } }

		public Vector3 max { get { return center + extents; } }

		public bool Contains(Vector3 p)
		{
			Vector3 lo = min, hi = max;
			return p.x >= lo.x && p.x <= hi.x && p.y >= lo.y && p.y <= hi.y && p.z >= lo.z && p.z <= hi.z;
		}
	}
}
