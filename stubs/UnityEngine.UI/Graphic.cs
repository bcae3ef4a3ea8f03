// Stand-in for the engine's UI graphics (Graphic, Text, Image, RawImage): their values are kept, nothing is drawn.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public class Graphic : UIBehaviour
	{
		public Color color = Color.white;

		public RectTransform rectTransform { get { return GetComponent<RectTransform>(); } }

		/// <summary>
		/// Sets the alpha at once; there is no fade to draw.
		/// </summary>
		public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
		{
			Color c = color;
			c.a = alpha;
			color = c;
		}
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Image : Graphic
	{
		public Sprite sprite;
		float fill = 1f;

		public float fillAmount
		{
			get { return fill; }
			set { fill = System.Math.Clamp(value, 0f, 1f); }
		}
	}

	public class RawImage : Graphic
	{
		public Texture texture;
	}
}
