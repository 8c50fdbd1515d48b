// Stand-in for the Unity engine's Camera: maps screen, viewport and world points and makes
// rays, for orthographic cameras (and plain perspective ones), from its transform's position
// and rotation, its viewport rect and the screen size. Drawing is not done.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioListener : Behaviour
	{
	}

	public class Camera : Behaviour
	{
		bool m_Orthographic = true;
		float m_OrthographicSize = 5f;
		float m_FieldOfView = 60f;
		float m_Depth;
		float m_NearClipPlane = 0.3f;
		Rect m_Rect = new Rect(0f, 0f, 1f, 1f);

		public bool orthographic
		{
			get { return m_Orthographic; }
			set { m_Orthographic = value; }
		}

		public bool isOrthoGraphic
		{
			get { return m_Orthographic; }
			set { m_Orthographic = value; }
		}

		public float orthographicSize
		{
			get { return m_OrthographicSize; }
			set { m_OrthographicSize = value; }
		}

		public float fov
		{
			get { return m_FieldOfView; }
			set { m_FieldOfView = value; }
		}

		/// <summary>
		/// Unity 4's older way to the width of the screen in pixels.
		/// </summary>
		public float GetScreenWidth()
		{
			return Screen.width;
		}

		public float depth
		{
			get { return m_Depth; }
			set { m_Depth = value; }
		}

		/// <summary>
		/// The viewport rectangle, in parts of the screen.
		/// </summary>
		public Rect rect
		{
			get { return m_Rect; }
			set { m_Rect = value; }
		}

		public float aspect
		{
			get { return Screen.width * m_Rect.width / (Screen.height * m_Rect.height); }
		}

		/// <summary>
		/// The first enabled camera tagged "MainCamera".
		/// </summary>
		public static Camera main
		{
			get
			{
				foreach (Camera c in World.Components<Camera>())
				{
					if (c.enabled && c.gameObject.tag == "MainCamera")
					{
						return c;
					}
				}
				return null;
			}
		}

		public static Camera mainCamera { get { return main; } }

		public static Camera[] allCameras
		{
			get
			{
				List<Camera> list = new List<Camera>();
				foreach (Camera c in World.Components<Camera>())
				{
					if (c.enabled)
					{
						list.Add(c);
					}
				}
				return list.ToArray();
			}
		}

		public Vector3 ScreenToViewportPoint(Vector3 position)
		{
			return new Vector3((position.x / Screen.width - m_Rect.x) / m_Rect.width, (position.y / Screen.height - m_Rect.y) / m_Rect.height, position.z);
		}

		public Vector3 ViewportToScreenPoint(Vector3 position)
		{
			return new Vector3((position.x * m_Rect.width + m_Rect.x) * Screen.width, (position.y * m_Rect.height + m_Rect.y) * Screen.height, position.z);
		}

		/// <summary>
		/// z is the distance in front of the camera.
		/// </summary>
		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float halfHeight = m_Orthographic ? m_OrthographicSize : position.z * (float)Math.Tan(m_FieldOfView * 0.5f * Mathf.Deg2Rad);
			Vector3 local = new Vector3((position.x * 2f - 1f) * halfHeight * aspect, (position.y * 2f - 1f) * halfHeight, position.z);
			return transform.position + transform.rotation * local;
		}

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float halfHeight = m_Orthographic ? m_OrthographicSize : local.z * (float)Math.Tan(m_FieldOfView * 0.5f * Mathf.Deg2Rad);
			if (halfHeight == 0f)
			{
				return new Vector3(0.5f, 0.5f, local.z);
			}
			return new Vector3(local.x / (halfHeight * aspect) * 0.5f + 0.5f, local.y / halfHeight * 0.5f + 0.5f, local.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return ViewportToWorldPoint(ScreenToViewportPoint(position));
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			return ViewportToScreenPoint(WorldToViewportPoint(position));
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 viewport = ScreenToViewportPoint(position);
			if (m_Orthographic)
			{
				viewport.z = m_NearClipPlane;
				return new Ray(ViewportToWorldPoint(viewport), transform.forward);
			}
			viewport.z = 1f;
			return new Ray(transform.position, ViewportToWorldPoint(viewport) - transform.position);
		}
	}
}
