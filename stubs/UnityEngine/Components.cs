// Stand-in for Unity (UnityEngine): built-in components (camera, collider, rigidbody, renderer, audio), Physics.Raycast against boxes, and a blank Android bridge.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView { get; set; } = 60;
		public float orthographicSize { get; set; } = 5;
		public float aspect { get { return (float)Screen.width / Screen.height; } }

		// From the camera's position; the viewport centre looks along forward.
		public Ray ViewportPointToRay(Vector3 p)
		{
			float t = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
			Vector3 d = new Vector3((p.x - 0.5f) * 2 * t * aspect, (p.y - 0.5f) * 2 * t, 1);
			return new Ray(transform.position, transform.rotation * d);
		}

		// Orthographic mapping: the viewport spans 2 * orthographicSize in height, z is the depth.
		public Vector3 ViewportToWorldPoint(Vector3 p)
		{
			float h = orthographicSize;
			return transform.position + transform.rotation * new Vector3((p.x - 0.5f) * 2 * h * aspect, (p.y - 0.5f) * 2 * h, p.z);
		}
	}

	// A box: transform.position + center, extents size * lossyScale.
	public class Collider : Component
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		public bool isTrigger;

		internal void Bounds(out Vector3 lo, out Vector3 hi)
		{
			Vector3 s = go.tr.lossyScale;
			Vector3 h = Vector3.Scale(size, new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z))) * 0.5f, m = go.tr.position + center;
			lo = m - h;
			hi = m + h;
		}
	}

	public class Collision
	{
		public Collider collider;
		public GameObject gameObject { get { return collider == null ? null : collider.gameObject; } }
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	// Moved by the physics step (Simulation.cs) unless kinematic.
	public class Rigidbody : Component
	{
		public bool isKinematic;
		public bool useGravity = true;
		internal float velocityY;
	}

	public class Renderer : Component
	{
		public Material material;
	}

	public class Material : Object
	{
		Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>(), scales = new Dictionary<string, Vector2>();

		public Material()
		{
		}

		public Material(string name)
		{
			this.name = name;
		}

		public void SetTextureOffset(string propertyName, Vector2 offset) { offsets[propertyName] = offset; }
		public void SetTextureScale(string propertyName, Vector2 scale) { scales[propertyName] = scale; }

		public Vector2 GetTextureOffset(string propertyName)
		{
			Vector2 v;
			return offsets.TryGetValue(propertyName, out v) ? v : Vector2.zero;
		}

		public Vector2 GetTextureScale(string propertyName)
		{
			Vector2 v;
			return scales.TryGetValue(propertyName, out v) ? v : Vector2.one;
		}
	}

	public class AudioClip : Object
	{
		public int samples, channels, frequency;

		public float length { get { return frequency > 0 ? (float)samples / frequency : 0; } }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			AudioClip c = new AudioClip();
			c.name = name;
			c.samples = lengthSamples;
			c.channels = channels;
			c.frequency = frequency;
			return c;
		}
	}

	// Playback runs on the simulated clock; Play after Pause resumes, otherwise it starts over.
	// A clip that played to its end has stopped: time reads 0 again, as the engine's does.
	public class AudioSource : Behaviour
	{
		bool playing, paused;
		double startAt;
		float offset;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1;

		public float time
		{
			get
			{
				if (!playing) return offset;
				return clip != null && played >= clip.length ? 0 : played;
			}
			set
			{
				offset = value;
				startAt = Time.now;
			}
		}

		public bool isPlaying { get { return playing && (clip == null || played < clip.length); } }

		// Where playback is on the clock, past the clip's end too.
		float played { get { return offset + (float)(Time.now - startAt); } }

		public void Play()
		{
			if (!paused) offset = 0;
			playing = true;
			paused = false;
			startAt = Time.now;
		}

		public void Pause()
		{
			if (!playing) return;
			offset = time;
			playing = false;
			paused = true;
		}

		public void Stop()
		{
			playing = false;
			paused = false;
			offset = 0;
		}
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public float distance;

		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	// Rays against the boxes of colliders on active objects. A ray starting inside a box misses it.
	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			float best = maxDistance;
			bool hit = false;
			foreach (GameObject g in Engine.objects.ToArray())
			{
				if (g.destroyed || !g.activeInHierarchy || g.Inert) continue;
				foreach (Component c in g.comps)
				{
					Collider col = c as Collider;
					if (col == null) continue;
					float d;
					if (Hit(ray, col, out d) && d <= best)
					{
						best = d;
						hit = true;
						hitInfo.collider = col;
						hitInfo.distance = d;
						hitInfo.point = ray.GetPoint(d);
					}
				}
			}
			return hit;
		}

		static bool Hit(Ray ray, Collider col, out float dist)
		{
			Vector3 min, max;
			col.Bounds(out min, out max);
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			dist = 0;
			for (int i = 0; i < 3; i++)
			{
				float o = i == 0 ? ray.origin.x : i == 1 ? ray.origin.y : ray.origin.z;
				float d = i == 0 ? ray.direction.x : i == 1 ? ray.direction.y : ray.direction.z;
				float lo = i == 0 ? min.x : i == 1 ? min.y : min.z, hi = i == 0 ? max.x : i == 1 ? max.y : max.z;
				if (Math.Abs(d) < 1e-8f)
				{
					if (o < lo || o > hi) return false;
					continue;
				}
				float t1 = (lo - o) / d, t2 = (hi - o) / d;
				if (t1 > t2)
				{
					float t = t1;
					t1 = t2;
					t2 = t;
				}
				near = Math.Max(near, t1);
				far = Math.Min(far, t2);
				if (near > far) return false;
			}
			if (near < 0) return false;
			dist = near;
			return true;
		}
	}

	// A device stand-in: calls do nothing and return default values (a blank object where an object is asked for),
	// but for the external storage: a real folder under the app's own, with the Android/data folder a device has.
	public class AndroidJavaObject : IDisposable
	{
		internal static readonly string storage = Path.Combine(AppContext.BaseDirectory, "sdcard");
		string path;

		public AndroidJavaObject(string className, params object[] args)
		{
		}

		static T Blank<T>(string methodName)
		{
			if (typeof(T) != typeof(AndroidJavaObject)) return default(T);
			AndroidJavaObject o = new AndroidJavaObject("java.lang.Object");
			if (methodName == "getExternalStorageDirectory")
			{
				Directory.CreateDirectory(Path.Combine(storage, "Android", "data"));
				o.path = storage;
			}
			return (T)(object)o;
		}

		public T Call<T>(string methodName, params object[] args) { return methodName == "getAbsolutePath" && path != null ? (T)(object)path : Blank<T>(methodName); }
		public void Call(string methodName, params object[] args) { }
		public T CallStatic<T>(string methodName, params object[] args) { return Blank<T>(methodName); }
		public void CallStatic(string methodName, params object[] args) { }
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className)
		{
		}
	}
}
