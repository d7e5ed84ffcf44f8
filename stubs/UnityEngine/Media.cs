// Stand-in for the Unity engine's sound, effects, camera and rendering components. Nothing is
// heard or drawn here: each keeps the state its callers set, for the host to print.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		public float volume = 1;

		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = true; }

		public void Stop() { isPlaying = false; }
	}

	public class AudioListener : Behaviour { }

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }

		public void Play() { Play(true); }

		public void Play(bool withChildren)
		{
			isPlaying = true;
			foreach (Transform child in transform.children)
			{
				if (withChildren && child.GetComponent<ParticleSystem>() is ParticleSystem p)
					p.Play(true);
			}
		}

		public void Stop()
		{
			isPlaying = false;
			foreach (Transform child in transform.children)
				child.GetComponent<ParticleSystem>()?.Stop();
		}
	}

	public class Camera : Behaviour { }

	public class Renderer : Component
	{
		public bool enabled = true;
	}

	public class CanvasGroup : Behaviour
	{
		public float alpha = 1;
	}

	public class Texture2D : Object
	{
		public int width;
		public int height;

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}
	}

	public class Sprite : Object
	{
		public Texture2D texture;
		public Rect rect;

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			return new Sprite { texture = texture, rect = rect, name = "sprite " + rect.width + "x" + rect.height };
		}
	}

	/// <summary>
	/// Nothing is drawn here: each call is written to Host.Gizmos.
	/// </summary>
	public static class Gizmos
	{
		public static Color color;

		public static void DrawCube(Vector3 center, Vector3 size) { Host.Gizmos.Add("cube " + center + " size " + size + " " + color); }

		public static void DrawSphere(Vector3 center, float radius) { Host.Gizmos.Add("sphere " + center + " radius " + radius + " " + color); }
	}
}
