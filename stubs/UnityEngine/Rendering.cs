// Stand-in for the Unity engine's rendering objects: renderers with their materials, shaders by
// name, textures that keep real pixels (images decoded with StbImageSharp), meshes with their
// vertex data and bounds, particle systems that keep their playing state, GUI text, and the
// immediate-mode GUILayout. Nothing is drawn: no pixels reach a screen.
using System;
using System.Collections.Generic;
using StbImageSharp;

namespace UnityEngine
{
	public class Shader : Object
	{
		/// <summary>
		/// Always returns a new shader carrying the requested name, even for a name no shader has.
		/// Unity instead returns null when no shader of that name is found.
		/// </summary>
		public static Shader Find(string name)
		{
			Shader shader = new Shader();
			shader.name = name;
			return shader;
		}
	}

	public class Material : Object
	{
		Shader m_Shader;
		Color m_Color = Color.white;
		Dictionary<string, Texture> m_Textures = new Dictionary<string, Texture>();
		Dictionary<string, Vector2> m_Offsets = new Dictionary<string, Vector2>();

		/// <summary>
		/// From shader source: the shader takes the name quoted after "Shader".
		/// </summary>
		public Material(string contents)
		{
			int start = contents.IndexOf('"');
			int end = start < 0 ? -1 : contents.IndexOf('"', start + 1);
			m_Shader = Shader.Find(end > start ? contents.Substring(start + 1, end - start - 1) : contents);
		}

		public Material(Material source)
		{
			m_Shader = source.m_Shader;
			m_Color = source.m_Color;
			m_Textures = new Dictionary<string, Texture>(source.m_Textures);
			m_Offsets = new Dictionary<string, Vector2>(source.m_Offsets);
			name = source.name;
		}

		public Shader shader
		{
			get { return m_Shader; }
			set { m_Shader = value; }
		}

		public Color color
		{
			get { return m_Color; }
			set { m_Color = value; }
		}

		public Texture mainTexture
		{
			get { return GetTexture("_MainTex"); }
			set { SetTexture("_MainTex", value); }
		}

		public void SetTextureOffset(string propertyName, Vector2 offset)
		{
			m_Offsets[propertyName] = offset;
		}

		public void SetTexture(string propertyName, Texture texture)
		{
			m_Textures[propertyName] = texture;
		}

		public Texture GetTexture(string propertyName)
		{
			Texture texture;
			return m_Textures.TryGetValue(propertyName, out texture) ? texture : null;
		}
	}

	public class Renderer : Component
	{
		bool m_Enabled = true;
		Material[] m_Materials = new Material[0];

		[NonSerialized]
		bool m_Instanced;

		public bool enabled
		{
			get { return m_Enabled; }
			set { m_Enabled = value; }
		}

		public Material sharedMaterial
		{
			get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
			set
			{
				if (m_Materials.Length == 0)
				{
					m_Materials = new Material[1];
				}
				m_Materials[0] = value;
			}
		}

		/// <summary>
		/// The renderer's own copy of its materials, made on first use, as in Unity.
		/// </summary>
		public Material material
		{
			get
			{
				Instance();
				return sharedMaterial;
			}
			set
			{
				sharedMaterial = value;
				m_Instanced = true;
			}
		}

		public Material[] materials
		{
			get
			{
				Instance();
				return (Material[])m_Materials.Clone();
			}
			set
			{
				m_Materials = (Material[])value.Clone();
				m_Instanced = true;
			}
		}

		void Instance()
		{
			if (m_Instanced)
			{
				return;
			}
			m_Instanced = true;
			if (m_Materials.Length == 0)
			{
				m_Materials = new Material[] { new Material("Default-Diffuse") };
				return;
			}
			for (int i = 0; i < m_Materials.Length; i++)
			{
				if (m_Materials[i] != null)
				{
					m_Materials[i] = new Material(m_Materials[i]);
					m_Materials[i].name += " (Instance)";
				}
			}
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class Texture : Object
	{
		public virtual int width { get { return 0; } }
		public virtual int height { get { return 0; } }

		public TextureWrapMode wrapMode;
	}

	public enum TextureWrapMode
	{
		Repeat,
		Clamp
	}

	public enum TextureFormat
	{
		ARGB32 = 5,
		RGBA32 = 4
	}

	public class Texture2D : Texture
	{
		int m_Width;
		int m_Height;
		Color[] m_Pixels;
		TextureFormat m_Format;

		public Texture2D(int width, int height)
			: this(width, height, TextureFormat.ARGB32, true)
		{
		}

		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			m_Width = width;
			m_Height = height;
			m_Format = format;
			m_Pixels = new Color[width * height];
			for (int i = 0; i < m_Pixels.Length; i++)
			{
				m_Pixels[i] = new Color(0.804f, 0.804f, 0.804f, 0.804f);
			}
		}

		public override int width { get { return m_Width; } }
		public override int height { get { return m_Height; } }

		public TextureFormat format { get { return m_Format; } }

		/// <summary>
		/// Clamped to the edges, as a texture in clamp mode reads.
		/// </summary>
		public Color GetPixel(int x, int y)
		{
			// Out-of-range coordinates are clamped here whatever wrapMode holds, so for a 4×4
			// texture (5, -1) reads the pixel at (3, 0). Unity clamps or repeats them according to
			// the texture's wrap mode.
			if (m_Width == 0 || m_Height == 0)
			{
				return Color.clear;
			}
			x = Mathf.Clamp(x, 0, m_Width - 1);
			y = Mathf.Clamp(y, 0, m_Height - 1);
			return m_Pixels[y * m_Width + x];
		}

		public void SetPixel(int x, int y, Color color)
		{
			if (x >= 0 && y >= 0 && x < m_Width && y < m_Height)
			{
				m_Pixels[y * m_Width + x] = color;
			}
		}

		public Color[] GetPixels()
		{
			return (Color[])m_Pixels.Clone();
		}

		public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
		{
			Color[] block = new Color[blockWidth * blockHeight];
			for (int j = 0; j < blockHeight; j++)
			{
				Array.Copy(m_Pixels, (y + j) * m_Width + x, block, j * blockWidth, blockWidth);
			}
			return block;
		}

		public void Apply()
		{
		}

		/// <summary>
		/// The pixels already live in the array that GetPixel reads, so there is nothing to upload.
		/// makeNoLongerReadable is ignored and the texture stays readable here, whereas in Unity
		/// later pixel reads on it fail.
		/// </summary>
		public void Apply(bool updateMipmaps, bool makeNoLongerReadable)
		{
		}

		/// <summary>
		/// The pixels become transparent black, with every component 0, and the format is left as
		/// it was. In Unity the contents after a resize are undefined.
		/// </summary>
		public bool Resize(int width, int height)
		{
			m_Width = width;
			m_Height = height;
			m_Pixels = new Color[width * height];
			return true;
		}

		/// <summary>
		/// Decodes a PNG or JPEG into this texture; rows go bottom to top, as Unity keeps them.
		/// </summary>
		public bool LoadImage(byte[] data)
		{
			ImageResult image;
			try
			{
				image = ImageResult.FromMemory(data, ColorComponents.RedGreenBlueAlpha);
			}
			catch (Exception)
			{
				return false;
			}
			Resize(image.Width, image.Height);
			for (int y = 0; y < image.Height; y++)
			{
				for (int x = 0; x < image.Width; x++)
				{
					int i = ((image.Height - 1 - y) * image.Width + x) * 4;
					m_Pixels[y * m_Width + x] = new Color32(image.Data[i], image.Data[i + 1], image.Data[i + 2], image.Data[i + 3]);
				}
			}
			return true;
		}
	}

	public class Mesh : Object
	{
		Vector3[] m_Vertices = new Vector3[0];
		Color[] m_Colors = new Color[0];
		Vector2[] m_Uv = new Vector2[0];
		List<int[]> m_SubMeshes = new List<int[]> { new int[0] };
		Bounds m_Bounds;

		public Vector3[] vertices
		{
			get { return (Vector3[])m_Vertices.Clone(); }
			set { m_Vertices = (Vector3[])value.Clone(); RecalculateBounds(); }
		}

		public Color[] colors
		{
			get { return (Color[])m_Colors.Clone(); }
			set { m_Colors = (Color[])value.Clone(); }
		}

		public Vector2[] uv
		{
			get { return (Vector2[])m_Uv.Clone(); }
			set { m_Uv = (Vector2[])value.Clone(); }
		}

		public int[] triangles
		{
			get
			{
				List<int> all = new List<int>();
				foreach (int[] sub in m_SubMeshes)
				{
					all.AddRange(sub);
				}
				return all.ToArray();
			}
			set
			{
				m_SubMeshes = new List<int[]> { (int[])value.Clone() };
			}
		}

		public int subMeshCount
		{
			get { return m_SubMeshes.Count; }
			set
			{
				while (m_SubMeshes.Count < value)
				{
					m_SubMeshes.Add(new int[0]);
				}
				if (m_SubMeshes.Count > value)
				{
					m_SubMeshes.RemoveRange(value, m_SubMeshes.Count - value);
				}
			}
		}

		public Bounds bounds
		{
			get { return m_Bounds; }
			set { m_Bounds = value; }
		}

		public void SetTriangles(int[] triangles, int submesh)
		{
			m_SubMeshes[submesh] = (int[])triangles.Clone();
		}

		public int[] GetTriangles(int submesh)
		{
			return (int[])m_SubMeshes[submesh].Clone();
		}

		public void Clear()
		{
			m_Vertices = new Vector3[0];
			m_Colors = new Color[0];
			m_Uv = new Vector2[0];
			m_SubMeshes = new List<int[]> { new int[0] };
			m_Bounds = new Bounds();
		}

		public void RecalculateBounds()
		{
			if (m_Vertices.Length == 0)
			{
				m_Bounds = new Bounds();
				return;
			}
			Bounds b = new Bounds(m_Vertices[0], Vector3.zero);
			foreach (Vector3 v in m_Vertices)
			{
				b.Encapsulate(v);
			}
			m_Bounds = b;
		}

		/// <summary>
		/// Normals only light what is drawn; nothing is drawn here.
		/// </summary>
		public void RecalculateNormals()
		{
		}
	}

	public class MeshFilter : Component
	{
		Mesh m_Mesh;

		public Mesh sharedMesh
		{
			get { return m_Mesh; }
			set { m_Mesh = value; }
		}

		/// <summary>
		/// Returns the same mesh that sharedMesh holds, so a change to it reaches every filter
		/// sharing that mesh. On first access Unity instead gives the filter its own copy of a
		/// shared mesh.
		/// </summary>
		public Mesh mesh
		{
			get
			{
				if (m_Mesh == null)
				{
					m_Mesh = new Mesh();
				}
				return m_Mesh;
			}
			set { m_Mesh = value; }
		}
	}

	/// <summary>
	/// Keeps whether it plays and emits; particles are not simulated, since they are only drawn.
	/// </summary>
	public class ParticleSystem : Component
	{
		bool m_IsPlaying;
		bool m_EnableEmission = true;
		bool m_PlayOnAwake = true;

		public bool enableEmission
		{
			get { return m_EnableEmission; }
			set { m_EnableEmission = value; }
		}

		public bool playOnAwake
		{
			get { return m_PlayOnAwake; }
			set { m_PlayOnAwake = value; }
		}

		public bool isPlaying { get { return m_IsPlaying; } }

		internal override void EngineAwake()
		{
			m_IsPlaying = m_PlayOnAwake;
		}

		public void Play()
		{
			m_IsPlaying = true;
		}

		public void Stop()
		{
			m_IsPlaying = false;
		}

		public void Clear()
		{
		}

		public void Emit(int count)
		{
		}
	}

	public class ParticleEmitter : Component
	{
		bool m_Emit = true;

		public bool emit
		{
			get { return m_Emit; }
			set { m_Emit = value; }
		}

		public void Emit()
		{
		}
	}

	public class GUIText : Behaviour
	{
		string m_Text = string.Empty;

		public string text
		{
			get { return m_Text; }
			set { m_Text = value; }
		}
	}

	public sealed class GUILayoutOption
	{
	}

	/// <summary>
	/// Immediate-mode GUI: nothing is shown, so no button is ever pressed and fields keep their text.
	/// </summary>
	public static class GUILayout
	{
		public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
		public static void Label(string text, params GUILayoutOption[] options) { }
		public static bool Button(string text, params GUILayoutOption[] options) { return false; }
		public static string TextField(string text, params GUILayoutOption[] options) { return text; }
		public static string TextArea(string text, params GUILayoutOption[] options) { return text; }
		public static int SelectionGrid(int selected, string[] texts, int xCount, params GUILayoutOption[] options) { return selected; }
		public static void BeginVertical(params GUILayoutOption[] options) { }
		public static void EndVertical() { }
		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
	}
}
