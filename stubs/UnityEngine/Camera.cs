// Stand-in for the engine's camera: a perspective view over the Screen size; nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		static List<Camera> enabledCameras = new List<Camera>();

		public float fieldOfView = 60f;
		public float near = 0.3f;
		public float farClipPlane = 1000f;
		public RenderTexture targetTexture;
		public Rect pixelRect;

		/// <summary>
		/// The first enabled camera tagged MainCamera.
		/// </summary>
		public static Camera main
		{
			get
			{
				foreach (Camera c in enabledCameras)
				{
					if (c.CompareTag("MainCamera")) return c;
				}
				return null;
			}
		}

		void OnEnable()
		{
			enabledCameras.Add(this);
		}

		void OnDisable()
		{
			enabledCameras.Remove(this);
		}

		float TanHalfFov()
		{
			return MathF.Tan(fieldOfView * 0.5f * MathF.PI / 180f);
		}

		float Aspect()
		{
			return Screen.height > 0 ? (float)Screen.width / Screen.height : 1f;
		}

		/// <summary>
		/// The ray from the near plane through the viewport point (0..1 across the screen).
		/// </summary>
		public Ray ViewportPointToRay(Vector3 position)
		{
			float t = TanHalfFov();
			Vector3 local = new Vector3((position.x * 2f - 1f) * t * Aspect(), (position.y * 2f - 1f) * t, 1f);
			Vector3 dir = transform.rotation * local;
			return new Ray(transform.position + dir * near, dir.normalized);
		}

		/// <summary>
		/// Screen pixels of a world point; z is its depth in front of the camera.
		/// </summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float t = TanHalfFov();
			float x = local.x / (local.z * t * Aspect());
			float y = local.y / (local.z * t);
			return new Vector3((x + 1f) * 0.5f * Screen.width, (y + 1f) * 0.5f * Screen.height, local.z);
		}
	}
}
