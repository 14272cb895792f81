// Stand-in for the engine's rendering data: Shader, Material, Texture, Texture2D, Mesh, MeshFilter, Renderer,
// MeshRenderer, SpriteRenderer, Sprite, ParticleSystem and Gizmos. They only hold what is put in them;
// nothing is drawn, no particles are simulated and Gizmos calls do nothing.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
		static Dictionary<string, Shader> _shaders = new Dictionary<string, Shader>();

		Shader()
		{
		}

		// Every name finds a shader; the same name gives the same one.
		public static Shader Find(string name)
		{
			Shader s;
			if (!_shaders.TryGetValue(name, out s))
			{
				s = new Shader();
				s.name = name;
				_shaders[name] = s;
			}
			return s;
		}
	}

	public class Texture : Object
	{
	}

	// A blank placeholder of the given size; pixels are not kept.
	public class Texture2D : Texture
	{
		public int width { get; private set; }
		public int height { get; private set; }

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}
	}

	public class Material : Object
	{
		public int renderQueue = 2000;
		Dictionary<string, object> _properties = new Dictionary<string, object>();

		Material()
		{
		}

		public Material(Shader shader)
		{
		}

		public void SetMatrix(string name, Matrix4x4 value) { _properties[name] = value; }
		public void SetTexture(string name, Texture value) { _properties[name] = value; }

		internal override void OnCloned()
		{
			base.OnCloned();
			_properties = new Dictionary<string, object>(_properties);
		}
	}

	public class Mesh : Object
	{
		Vector3[] _vertices = new Vector3[0];
		int[] _triangles = new int[0];
		Vector2[] _uv = new Vector2[0];

		// The arrays are copied in and out, so a caller's array never changes the mesh by itself.
		public Vector3[] vertices { get { return (Vector3[])_vertices.Clone(); } set { _vertices = (Vector3[])value.Clone(); } }
		public int[] triangles { get { return (int[])_triangles.Clone(); } set { _triangles = (int[])value.Clone(); } }
		public Vector2[] uv { get { return (Vector2[])_uv.Clone(); } set { _uv = (Vector2[])value.Clone(); } }

		// Nothing reads the bounds here.
		public void RecalculateBounds()
		{
		}
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
	}

	public class Renderer : Component
	{
		public Material sharedMaterial;
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
	}

	public class Sprite : Object
	{
		// A blank placeholder is 100 pixels square at 100 pixels per unit, one unit in the world.
		public Rect rect = new Rect(0, 0, 100, 100);
		public float pixelsPerUnit = 100f;
		public Texture2D texture;

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			return new Sprite { texture = texture, rect = rect };
		}
	}

	public class ParticleSystem : Component
	{
		public void Play(bool withChildren = true)
		{
		}

		public void Stop(bool withChildren = true)
		{
		}
	}

	public static class Gizmos
	{
		public static Color color { get; set; }
		public static Matrix4x4 matrix { get; set; }

		public static void DrawSphere(Vector3 center, float radius)
		{
		}

		public static void DrawCube(Vector3 center, Vector3 size)
		{
		}
	}
}
