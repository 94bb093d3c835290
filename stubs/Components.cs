// Stand-in for the Unity engine's built-in components and assets: cameras, colliders, renderers, sprites, textures, animations and audio. Nothing is drawn or heard.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public enum CameraClearFlags
	{
		Skybox = 1,
		Depth = 3
	}

	public class Camera : Behaviour
	{
		public bool orthographic;
		public float orthographicSize = 5;
		public float depth;
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;

		// The enabled camera tagged "MainCamera".
		public static Camera main
		{
			get
			{
				foreach (Camera c in allCameras)
				{
					if (c.gameObject.tag == "MainCamera") return c;
				}
				return null;
			}
		}

		// The enabled cameras, lowest depth first.
		public static Camera[] allCameras
		{
			get
			{
				List<Camera> found = new List<Camera>();
				foreach (GameObject go in Host.objects)
				{
					Camera c = go.GetComponent<Camera>();
					if (c != null && c.isActiveAndEnabled) found.Add(c);
				}
				found.Sort((a, b) => a.depth.CompareTo(b.depth));
				return found.ToArray();
			}
		}

		float halfWidth { get { return orthographicSize * Screen.width / Screen.height; } }

		// For an orthographic camera: a ray along the camera's view through that screen point (pixels, origin bottom left).
		public Ray ScreenPointToRay(Vector3 point)
		{
			Vector3 local = new Vector3((point.x / Screen.width * 2 - 1) * halfWidth, (point.y / Screen.height * 2 - 1) * orthographicSize, 0);
			return new Ray(transform.position + transform.rotation * local, transform.rotation * new Vector3(0, 0, 1));
		}

		public Vector3 WorldToScreenPoint(Vector3 world)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (world - transform.position);
			return new Vector3((local.x / halfWidth + 1) / 2 * Screen.width, (local.y / orthographicSize + 1) / 2 * Screen.height, local.z);
		}
	}

	public class Collider : Component
	{
		public virtual bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			return false;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		// Hits the box as this object's transform places it, scale and rotation included.
		public override bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			Vector3 o = transform.InverseTransformPoint(ray.origin), d = transform.InverseTransformDirection(ray.direction);
			float[] origin = { o.x, o.y, o.z }, dir = { d.x, d.y, d.z };
			float[] min = { center.x - size.x / 2, center.y - size.y / 2, center.z - size.z / 2 };
			float[] max = { center.x + size.x / 2, center.y + size.y / 2, center.z + size.z / 2 };
			float near = 0, far = float.MaxValue;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(dir[i]) < 1e-9f)
				{
					if (origin[i] < min[i] || origin[i] > max[i]) return false;
					continue;
				}
				float t1 = (min[i] - origin[i]) / dir[i], t2 = (max[i] - origin[i]) / dir[i];
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			if (far < near) return false;
			hitInfo.distance = (transform.TransformPoint(o + d * near) - ray.origin).magnitude;
			return hitInfo.distance <= maxDistance;
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
		{
			return new Sprite { texture = texture, name = texture.name };
		}
	}

	public class Texture2D : Object
	{
		byte[] pixels;

		public int width { get; private set; }
		public int height { get; private set; }

		// Decodes PNG, JPEG and the other formats that stb_image reads; null for anything else.
		internal static Texture2D Decode(byte[] bytes)
		{
			try
			{
				StbImageSharp.ImageResult image = StbImageSharp.ImageResult.FromMemory(bytes, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
				return new Texture2D { width = image.Width, height = image.Height, pixels = image.Data };
			}
			catch (Exception)
			{
				return null;
			}
		}

		public byte[] EncodeToPNG()
		{
			using (MemoryStream stream = new MemoryStream())
			{
				new StbImageWriteSharp.ImageWriter().WritePng(pixels, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, stream);
				return stream.ToArray();
			}
		}
	}

	public class AnimationEvent
	{
		public float time;
		public string functionName;
	}

	public class AnimationClip : Object
	{
		internal List<AnimationEvent> events = new List<AnimationEvent>();

		public float length;

		public void AddEvent(AnimationEvent evt) { events.Add(evt); }
	}

	// Plays clips in game time, sending each event to this object when its time passes.
	public class Animation : Behaviour
	{
		AnimationClip current;
		float time;

		public AnimationClip clip;
		public bool playAutomatically = true;

		public bool isPlaying { get { return current != null; } }

		public bool Play()
		{
			current = clip;
			// Just below zero, so an event at time 0 fires on the first frame.
			time = -1e-4f;
			return clip != null;
		}

		void Awake()
		{
			if (playAutomatically) Play();
		}

		void Update()
		{
			AnimationClip playing = current;
			if (playing == null) return;
			float from = time;
			time += Time.deltaTime;
			foreach (AnimationEvent e in playing.events.ToArray())
			{
				if (e.time > from && e.time <= time) gameObject.SendMessage(e.functionName);
			}
			if (time >= playing.length && current == playing) current = null;
		}
	}

	public class AudioClip : Object
	{
		public float length { get; internal set; }
	}

	// Keeps time as a player would, in real time; no sound is made.
	public class AudioSource : Behaviour
	{
		bool playing;
		float startedAt;

		public AudioClip clip;
		public bool loop;
		public float volume = 1;

		// True while a clip started with Play lasts, or while it loops.
		public bool isPlaying { get { return playing && clip != null && (loop || Time.realtimeSinceStartup - startedAt < clip.length); } }

		public void Play()
		{
			playing = true;
			startedAt = Time.realtimeSinceStartup;
		}

		public void Pause() { playing = false; }
		public void Stop() { playing = false; }
		public void PlayOneShot(AudioClip clip) { }
	}
}
