// Stand-in for the UI graphics of UnityEngine.UI: Graphic, Image and Text hold their colour, material,
// sprite and text. Nothing is laid out, measured or drawn.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public abstract class Graphic : UIBehaviour
	{
		static Material _defaultMaterial;

		public Color color = Color.white;
		[SerializeField]
		protected Material m_Material;

		// With no material of its own a graphic uses the shared default UI material.
		public virtual Material material
		{
			get
			{
				if (m_Material != null) return m_Material;
				if (_defaultMaterial == null) _defaultMaterial = new Material(Shader.Find("UI/Default"));
				return _defaultMaterial;
			}
			set { m_Material = value; }
		}
	}

	public class Image : Graphic
	{
		public Sprite sprite;
		public float fillAmount = 1f;
	}

	public class Text : Graphic
	{
		public string text;
	}
}
