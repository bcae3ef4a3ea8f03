// Stand-in for the engine's rendering objects (renderers, materials, shaders, textures, meshes, sprites, text meshes) as plain data; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum FilterMode { Point, Bilinear }

	public enum TextureWrapMode { Repeat, Clamp }

	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

	public enum TextAlignment { Left, Center, Right }

	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public static class QualitySettings
	{
		public static int antiAliasing;
	}

	public class Shader : Object
	{
		static List<string> keywords = new List<string>();
		static Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();

		/// <summary>
		/// The one shader of that name.
		/// </summary>
		public static Shader Find(string name)
		{
			Shader s;
			// Any name yields a shader, made and cached on its first request, unlike Unity, whose
			// Shader.Find gives null for a shader it cannot find.
			if (!shaders.TryGetValue(name, out s))
			{
				s = new Shader();
				s.name = name;
				shaders[name] = s;
			}
			return s;
		}

		public static void EnableKeyword(string keyword)
		{
			if (!keywords.Contains(keyword)) keywords.Add(keyword);
		}

		public static void DisableKeyword(string keyword)
		{
			keywords.Remove(keyword);
		}
	}

	/// <summary>
	/// Named colours, floats and vectors; color is "_Color".
	/// </summary>
	public class Material : Object
	{
		public Shader shader;
		internal Renderer owner;
		Dictionary<string, Color> colors = new Dictionary<string, Color>();
		Dictionary<string, float> floats = new Dictionary<string, float>();
		Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();

		public Material(Shader shader)
		{
			this.shader = shader;
		}

		public Material(Material source)
		{
			shader = source.shader;
			name = source.name;
			colors = new Dictionary<string, Color>(source.colors);
			floats = new Dictionary<string, float>(source.floats);
			vectors = new Dictionary<string, Vector4>(source.vectors);
		}

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }

		public void SetColor(string name, Color value) { colors[name] = value; }

		public Color GetColor(string name)
		{
			Color c;
			return colors.TryGetValue(name, out c) ? c : Color.white;
		}

		public void SetFloat(string name, float value) { floats[name] = value; }

		public float GetFloat(string name)
		{
			float f;
			return floats.TryGetValue(name, out f) ? f : 0f;
		}

		public void SetVector(string name, Vector4 value) { vectors[name] = value; }

		public Vector4 GetVector(string name)
		{
			Vector4 v;
			return vectors.TryGetValue(name, out v) ? v : new Vector4(0f, 0f, 0f, 0f);
		}
	}

	/// <summary>
	/// material is this renderer's own copy of sharedMaterial, made on first use.
	/// </summary>
	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial;

		public Material material
		{
			get
			{
				if (sharedMaterial == null || sharedMaterial.owner != this)
				{
					sharedMaterial = sharedMaterial != null ? new Material(sharedMaterial) : new Material((Shader)null);
					sharedMaterial.owner = this;
				}
				return sharedMaterial;
			}
			set { sharedMaterial = value; }
		}

		/// <summary>
		/// The world box of the object's mesh, or its position when it has none.
		/// </summary>
		public Bounds bounds
		{
			get
			{
				MeshFilter mf = GetComponent<MeshFilter>();
				if (mf == null || mf.sharedMesh == null) return new Bounds(transform.position, Vector3.zero);
				return Physics.WorldBox(transform, mf.sharedMesh.bounds.center, mf.sharedMesh.bounds.size);
			}
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class Mesh : Object
	{
		public Bounds bounds;
		Vector3[] verts = new Vector3[0];
		public Vector3[] normals = new Vector3[0];

		/// <summary>
		/// Setting the vertices recomputes bounds around them.
		/// </summary>
		public Vector3[] vertices
		{
			get { return (Vector3[])verts.Clone(); }
			set
			{
				verts = (Vector3[])value.Clone();
				if (verts.Length == 0) return;
				Vector3 lo = verts[0], hi = verts[0];
				foreach (Vector3 v in verts)
				{
					lo = new Vector3(System.MathF.Min(lo.x, v.x), System.MathF.Min(lo.y, v.y), System.MathF.Min(lo.z, v.z));
					hi = new Vector3(System.MathF.Max(hi.x, v.x), System.MathF.Max(hi.y, v.y), System.MathF.Max(hi.z, v.z));
				}
				bounds = new Bounds((lo + hi) * 0.5f, hi - lo);
			}
		}
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
	}

	public class Sprite : Object
	{
	}

	public class Texture : Object
	{
		public int width;
		public int height;
		public FilterMode filterMode = FilterMode.Bilinear;
		public TextureWrapMode wrapMode;
		public int anisoLevel = 1;
		public float mipMapBias;
	}

	/// <summary>
	/// Keeps its pixels, row by row from the bottom.
	/// </summary>
	public class Texture2D : Texture
	{
		Color[] pixels;

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
		}

		public void SetPixel(int x, int y, Color color)
		{
			if (x >= 0 && x < width && y >= 0 && y < height) pixels[y * width + x] = color;
		}

		/// <summary>
		/// Does nothing here, whereas Unity's Apply uploads the pixels set so far to the GPU.
		/// </summary>
		public void Apply()
		{
		}
	}

	public class RenderTexture : Texture
	{
		public int depth;
		public int antiAliasing = 1;

		public RenderTexture(int width, int height, int depth)
		{
			this.width = width;
			this.height = height;
			this.depth = depth;
		}
	}

	public class TextMesh : Component
	{
		public string text = "";
		public float characterSize = 1f;
		public int fontSize;
		public FontStyle fontStyle;
		public TextAnchor anchor;
		public TextAlignment alignment;
		public Color color = Color.white;
	}
}
