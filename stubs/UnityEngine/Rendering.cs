// Stand-in for Unity's drawing types: cameras with a plain orthographic mapping, renderers, materials,
// shaders and textures kept as state; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum FilterMode
	{
		Point = 0,
		Bilinear = 1,
		Trilinear = 2,
	}

	public enum TextureFormat
	{
		Alpha8 = 1,
		RGB24 = 3,
		RGBA32 = 4,
		ARGB32 = 5,
	}

	public enum RenderTextureFormat
	{
		ARGB32 = 0,
		Depth = 1,
		Default = 7,
	}

	public enum TransparencySortMode
	{
		Default = 0,
		Perspective = 1,
		Orthographic = 2,
		CustomAxis = 3,
	}

	public class Camera : Behaviour
	{
		#region Variables and Properties

		public float depth { get; set; }
		public bool orthographic { get; set; } = true;
		public float orthographicSize { get; set; } = 5.0f;
		public float fieldOfView { get; set; } = 60.0f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000.0f;
		public int cullingMask { get; set; } = -1;
		public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0.0f);
		public RenderTexture targetTexture { get; set; }
		public TransparencySortMode transparencySortMode { get; set; }

		public int pixelWidth { get { return targetTexture != null ? targetTexture.width : Screen.width; } }
		public int pixelHeight { get { return targetTexture != null ? targetTexture.height : Screen.height; } }
		public float aspect { get { return (float)pixelWidth / pixelHeight; } }

		public static Camera[] allCameras
		{
			get
			{
				return Engine.all_objects(false).SelectMany(x => x.GetComponents<Camera>()).Where(x => x.enabled).ToArray();
			}
		}

		public static int allCamerasCount { get { return allCameras.Length; } }

		public static Camera main
		{
			get
			{
				Camera[] cameras = allCameras;
				// With no camera tagged MainCamera, this returns the first enabled camera. Unity's
				// Camera.main returns null in that case.
				return cameras.FirstOrDefault(x => x.CompareTag("MainCamera")) ?? cameras.FirstOrDefault();
			}
		}

		#endregion

		#region Projection

		/// <summary>
		/// Every projection here ignores orthographic, fieldOfView and rotation, unlike Unity.
		/// Example: pixelHeight 600 and orthographicSize 5 give 60 pixels per unit, so a point 1
		/// unit right of the eye on an 800-wide screen maps to x 460.
		/// </summary>
		private float pixels_per_unit { get { return pixelHeight / (2.0f * orthographicSize); } }

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 eye = transform.position;
			float scale = pixels_per_unit;
			return new Vector3((position.x - eye.x) * scale + pixelWidth * 0.5f, (position.y - eye.y) * scale + pixelHeight * 0.5f, position.z - eye.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector3 eye = transform.position;
			float scale = pixels_per_unit;
			return new Vector3((position.x - pixelWidth * 0.5f) / scale + eye.x, (position.y - pixelHeight * 0.5f) / scale + eye.y, position.z + eye.z);
		}

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 screen = WorldToScreenPoint(position);
			return new Vector3(screen.x / pixelWidth, screen.y / pixelHeight, screen.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			return ScreenToWorldPoint(new Vector3(position.x * pixelWidth, position.y * pixelHeight, position.z));
		}

		/// <summary>
		/// The ray always runs along world +z. Unity's ray follows the camera's rotation.
		/// </summary>
		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 origin = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			return new Ray(origin, Vector3.forward);
		}

		public void Render()
		{
		}

		#endregion
	}

	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;
		/// <summary>
		/// Unity's isVisible means seen by some camera. Here, being enabled with an active object
		/// is enough.
		/// </summary>
		public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
		public int sortingOrder { get; set; }
		public string sortingLayerName { get; set; } = "Default";
		public Material material { get; set; }
		/// <summary>
		/// Both names reach one shared instance. Unity's material getter clones the shared material
		/// for each renderer.
		/// </summary>
		public Material sharedMaterial { get { return material; } set { material = value; } }
		public Material[] materials { get; set; } = new Material[0];
		public Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
		public bool flipX { get; set; }
		public bool flipY { get; set; }
	}

	public class MeshFilter : Component
	{
	}

	public class Shader : Object
	{
		internal Shader()
		{
		}

		public bool isSupported { get { return true; } }

		/// <summary>
		/// Never null, unlike Unity, which returns null for an unknown shader name.
		/// </summary>
		public static Shader Find(string name)
		{
			return new Shader { name = name };
		}
	}

	public class Material : Object
	{
		private readonly Dictionary<string, object> m_properties = new Dictionary<string, object>();

		internal Material()
		{
		}

		public Material(Shader shader)
		{
			this.shader = shader;
		}

		public Material(Material source)
		{
			shader = source.shader;
			foreach (KeyValuePair<string, object> pair in source.m_properties) { m_properties[pair.Key] = pair.Value; }
		}

		public Shader shader { get; set; }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

		public bool HasProperty(string name) { return m_properties.ContainsKey(name); }
		public void SetFloat(string name, float value) { m_properties[name] = value; }
		public void SetInt(string name, int value) { m_properties[name] = (float)value; }
		public void SetColor(string name, Color value) { m_properties[name] = value; }
		public void SetVector(string name, Vector4 value) { m_properties[name] = value; }
		public void SetTexture(string name, Texture value) { m_properties[name] = value; }
		public float GetFloat(string name) { return m_properties.TryGetValue(name, out object v) && v is float f ? f : 0.0f; }
		public Color GetColor(string name) { return m_properties.TryGetValue(name, out object v) && v is Color c ? c : Color.white; }
		public Vector4 GetVector(string name) { return m_properties.TryGetValue(name, out object v) && v is Vector4 c ? c : Vector4.zero; }
		public Texture GetTexture(string name) { return m_properties.TryGetValue(name, out object v) ? v as Texture : null; }
	}

	public class Texture : Object
	{
		internal int m_width;
		internal int m_height;

		public virtual int width { get { return m_width; } set { m_width = value; } }
		public virtual int height { get { return m_height; } set { m_height = value; } }
		public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
	}

	public class Texture2D : Texture
	{
		internal Texture2D() : this(2, 2)
		{
		}

		public Texture2D(int width, int height)
		{
			m_width = width;
			m_height = height;
		}

		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height)
		{
			this.format = format;
		}

		public TextureFormat format { get; private set; } = TextureFormat.RGBA32;

		/// <summary>
		/// Decodes nothing and keeps the size. Unity's LoadImage decodes PNG or JPG data and
		/// resizes the texture.
		/// </summary>
		public bool LoadImage(byte[] data)
		{
			return data != null && data.Length > 0;
		}

		public void Apply()
		{
		}
	}

	public class RenderTexture : Texture
	{
		private bool m_created = false;

		public RenderTexture(int width, int height, int depth, RenderTextureFormat format = RenderTextureFormat.Default)
		{
			m_width = width;
			m_height = height;
			this.depth = depth;
			this.format = format;
		}

		public int depth { get; set; }
		public RenderTextureFormat format { get; set; }

		public static RenderTexture active { get; set; }

		public bool Create() { m_created = true; return true; }
		public bool IsCreated() { return m_created; }
		public void Release() { m_created = false; }
		public void DiscardContents() { }

		public static RenderTexture GetTemporary(int width, int height, int depthBuffer = 0, RenderTextureFormat format = RenderTextureFormat.Default)
		{
			return new RenderTexture(width, height, depthBuffer, format);
		}

		public static void ReleaseTemporary(RenderTexture temp)
		{
			if (temp != null) { temp.Release(); }
		}
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; set; }
		public Rect rect { get; set; }
	}

	public static class Graphics
	{
		/// <summary>
		/// Does nothing. Unity copies source into dest.
		/// </summary>
		public static void Blit(Texture source, RenderTexture dest)
		{
		}

		public static void Blit(Texture source, RenderTexture dest, Material mat, int pass = -1)
		{
		}
	}
}
