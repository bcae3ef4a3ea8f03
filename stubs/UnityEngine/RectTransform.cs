// Stand-in for the engine's UI layout types (RectTransform, RectTransformUtility, CanvasGroup); nothing is drawn.
namespace UnityEngine
{
	/// <summary>
	/// A transform with a size; anchoredPosition is the local x, y, the pivot's place in the rect
	/// (0..1 from the bottom-left corner; the centre unless set).
	/// </summary>
	public class RectTransform : Transform
	{
		public Vector2 sizeDelta = new Vector2(100f, 100f);
		public Vector2 pivot = new Vector2(0.5f, 0.5f);

		public Vector2 anchoredPosition
		{
			get { return new Vector2(localPosition.x, localPosition.y); }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}

		public Rect rect { get { return new Rect(-sizeDelta.x * pivot.x, -sizeDelta.y * pivot.y, sizeDelta.x, sizeDelta.y); } }
	}

	public static class RectTransformUtility
	{
		/// <summary>
		/// The screen point in the rect's local units (screen-space overlay: the camera is not used).
		/// </summary>
		public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
		{
			Vector3 p = rect.InverseTransformPoint(new Vector3(screenPoint.x, screenPoint.y, rect.position.z));
			localPoint = new Vector2(p.x, p.y);
			return true;
		}
	}

	public class CanvasGroup : Behaviour
	{
		public float alpha = 1f;
	}
}
