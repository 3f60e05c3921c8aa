// Stand-in for the Unity engine (UnityEngine): the built-in components. Nothing is drawn, played or simulated;
// each component keeps the state that the scripts set, so that they read it back as in Unity.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
		public float fieldOfView = 60f;

		public static Camera main
		{
			get
			{
				foreach (Object obj in FindObjectsOfType(typeof(Camera)))
				{
					Camera camera = (Camera)obj;
					if (camera.enabled && camera.gameObject.tag == "MainCamera")
						return camera;
				}
				return null;
			}
		}

		float TanHalfFov { get { return (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); } }
		float Aspect { get { return (float)Screen.width / Screen.height; } }

		public Ray ScreenPointToRay(Vector3 position)
		{
			float x = (2f * position.x / Screen.width - 1f) * TanHalfFov * Aspect;
			float y = (2f * position.y / Screen.height - 1f) * TanHalfFov;
			return new Ray(transform.position, transform.rotation * new Vector3(x, y, 1f));
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float x = (local.x / (local.z * TanHalfFov * Aspect) + 1f) * 0.5f * Screen.width;
			float y = (local.y / (local.z * TanHalfFov) + 1f) * 0.5f * Screen.height;
			return new Vector3(x, y, local.z);
		}
	}

	public sealed class Light : Behaviour
	{
		public float intensity = 1f;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial;
		public string sortingLayerName = "Default";
		[NonSerialized] internal Material instance;

		// The first use gives this renderer its own copy of the shared material, as in Unity.
		public Material material
		{
			get
			{
				if (instance == null)
					sharedMaterial = instance = new Material(sharedMaterial);
				return instance;
			}
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class Material : Object
	{
		internal readonly Dictionary<int, Vector4> properties = new Dictionary<int, Vector4>();

		public Material(string contents) { name = contents; }

		public Material(Material source)
		{
			if (source == null)
				return;
			name = source.name;
			foreach (KeyValuePair<int, Vector4> pair in source.properties)
				properties[pair.Key] = pair.Value;
		}

		public void SetVector(string propertyName, Vector4 vector) { properties[Shader.PropertyToID(propertyName)] = vector; }

		public void SetColor(string propertyName, Color color) { SetVector(propertyName, new Vector4(color.r, color.g, color.b, color.a)); }

		public Color GetColor(string propertyName)
		{
			Vector4 v = GetVector(propertyName);
			return new Color(v.x, v.y, v.z, v.w);
		}

		Vector4 GetVector(string propertyName)
		{
			properties.TryGetValue(Shader.PropertyToID(propertyName), out Vector4 v);
			return v;
		}

		public void SetFloat(int nameID, float value) { properties[nameID] = new Vector4(value, 0f, 0f, 0f); }
	}

	public static class Shader
	{
		static readonly Dictionary<string, int> ids = new Dictionary<string, int>();

		public static int PropertyToID(string name)
		{
			if (!ids.TryGetValue(name, out int id))
				ids[name] = id = ids.Count + 1;
			return id;
		}

		internal static string NameOf(int id)
		{
			foreach (KeyValuePair<string, int> pair in ids)
			{
				if (pair.Value == id)
					return pair.Key;
			}
			return null;
		}
	}

	public sealed class ParticleSystem : Component
	{
		public float emissionRate = 10f;
		public float startLifetime = 5f;
		public float startSize = 1f;
		public bool loop = true;
		public float duration = 5f;
		public bool playOnAwake = true;
		[NonSerialized] internal bool awoken;
		[NonSerialized] bool playing;
		[NonSerialized] float playTime;

		// One that does not loop stops emitting after its duration and is done when its last particles have lived.
		public bool isPlaying { get { return playing && (loop || EngineHost.time - playTime < duration + startLifetime); } }

		public void Play()
		{
			playing = true;
			playTime = EngineHost.time;
		}

		public void Stop() { playing = false; }
	}

	public sealed class ParticleEmitter : Component
	{
		public bool emit;
	}

	public sealed class AudioClip : Object
	{
		public float length { get; private set; }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, length = (float)lengthSamples / frequency };
		}
	}

	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public float time;
		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = true; }
		public void PlayDelayed(float delay) { isPlaying = true; }
		public void PlayOneShot(AudioClip oneShot) { }
		public void Pause() { isPlaying = false; }

		public void Stop()
		{
			isPlaying = false;
			time = 0f;
		}
	}

	public sealed class Animator : Behaviour
	{
		public float speed = 1f;
		public void Play(int stateNameHash) { }

		public static int StringToHash(string name) { return Shader.PropertyToID("animator state " + name); }
	}

	public sealed class Rigidbody : Component
	{
		public bool isKinematic;

		public void AddRelativeForce(Vector3 force) { }
		public void AddRelativeTorque(Vector3 torque) { }
	}

	public abstract class Collider : Component
	{
		public bool enabled = true;

		public abstract Bounds bounds { get; }

		internal abstract bool Raycast(Ray ray, float maxDistance, out RaycastHit hit);
	}

	public sealed class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		Vector3 Corner(int i)
		{
			Vector3 half = size * 0.5f;
			return transform.TransformPoint(center + new Vector3((i & 1) == 0 ? -half.x : half.x, (i & 2) == 0 ? -half.y : half.y, (i & 4) == 0 ? -half.z : half.z));
		}

		public override Bounds bounds
		{
			get
			{
				Vector3 min = Corner(0), max = min;
				for (int i = 1; i < 8; i++)
				{
					Vector3 c = Corner(i);
					min = new Vector3(Math.Min(min.x, c.x), Math.Min(min.y, c.y), Math.Min(min.z, c.z));
					max = new Vector3(Math.Max(max.x, c.x), Math.Max(max.y, c.y), Math.Max(max.z, c.z));
				}
				return new Bounds((min + max) * 0.5f, max - min);
			}
		}

		// The slab test in the box's own space; a ray that starts inside the box does not hit it, as in Unity.
		internal override bool Raycast(Ray ray, float maxDistance, out RaycastHit hit)
		{
			hit = new RaycastHit();
			Vector3 origin = transform.InverseTransformPoint(ray.origin) - center;
			Vector3 direction = transform.InverseTransformPoint(ray.origin + ray.direction) - center - origin;
			Vector3 half = size * 0.5f;
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			float[] o = { origin.x, origin.y, origin.z }, d = { direction.x, direction.y, direction.z }, h = { half.x, half.y, half.z };
			for (int axis = 0; axis < 3; axis++)
			{
				if (Math.Abs(d[axis]) < 1e-9f)
				{
					if (Math.Abs(o[axis]) > h[axis])
						return false;
					continue;
				}
				float t1 = (-h[axis] - o[axis]) / d[axis], t2 = (h[axis] - o[axis]) / d[axis];
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			if (near > far || near < 0f || near > maxDistance)
				return false;
			hit.collider = this;
			hit.distance = near;
			hit.point = ray.origin + ray.direction * near;
			return true;
		}
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public float distance;
	}

	public static class Physics
	{
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
		{
			return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, ~(1 << 2));
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit();
			bool found = false;
			foreach (Object obj in Object.FindObjectsOfType(typeof(Collider)))
			{
				Collider collider = (Collider)obj;
				if (collider.enabled && (layerMask & (1 << collider.gameObject.layer)) != 0
					&& collider.Raycast(ray, maxDistance, out RaycastHit hit) && (!found || hit.distance < hitInfo.distance))
				{
					hitInfo = hit;
					found = true;
				}
			}
			return found;
		}
	}

	public sealed class WindZone : Component
	{
		public float windMain;
		public float windTurbulence = 1f;
		public float windPulseMagnitude = 0.5f;
		public float windPulseFrequency = 0.01f;
		public float radius = 20f;
	}

	public class Texture : Object
	{
	}

	public enum TextureFormat
	{
		RGB24 = 3
	}

	public sealed class Texture2D : Texture
	{
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) { }

		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps) { }
		public void Apply() { }
	}

	public static class RenderSettings
	{
		public static float fogEndDistance = 300f;
	}

	public sealed class Canvas : Behaviour
	{
	}

	public sealed class CanvasGroup : Component
	{
		public float alpha = 1f;
		public bool interactable = true;
	}

	public struct UIVertex
	{
		public Vector3 position;
	}

	public enum TextAnchor
	{
		UpperLeft,
		UpperCenter,
		UpperRight,
		MiddleLeft,
		MiddleCenter,
		MiddleRight,
		LowerLeft,
		LowerCenter,
		LowerRight
	}
}
