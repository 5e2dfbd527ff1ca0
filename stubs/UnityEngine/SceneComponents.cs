// Part of the plain stand-in for the Unity engine: cameras, colliders, physics, renderers, audio and the other scene components.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
		public float depth { get; set; }
		public int cullingMask { get; set; } = -1;
		/// <summary>
		/// The field of view is fixed at 60 degrees here, while Unity's camera lets fieldOfView be
		/// set.
		/// </summary>
		const float FieldOfView = 60f;

		/// <summary>The first enabled camera: nothing here tags one MainCamera.</summary>
		public static Camera main => Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.comps).OfType<Camera>().FirstOrDefault(c => c.enabled);

		Vector3 Local(Vector3 screen, float distance)
		{
			float aspect = Screen.height > 0 ? (float)Screen.width / Screen.height : 1f;
			float nx = screen.x / Mathf.Max(1, Screen.width) * 2 - 1, ny = screen.y / Mathf.Max(1, Screen.height) * 2 - 1;
			float half = distance * System.MathF.Tan(FieldOfView * 0.5f * Mathf.Deg2Rad);
			return new Vector3(nx * half * aspect, ny * half, distance);
		}
		/// <summary>
		/// The ray starts at the camera's position here, not on the near clip plane as it does in
		/// Unity.
		/// </summary>
		public Ray ScreenPointToRay(Vector3 pos) => new Ray(transform.position, transform.rotation * Local(pos, 1));
		public Vector3 ScreenToWorldPoint(Vector3 position) => transform.position + transform.rotation * Local(position, position.z);
	}

	/// <summary>A box around the transform's position: size is in local units.</summary>
	public class Collider : Component
	{
		public Vector3 size { get; set; } = Vector3.one;
		/// <summary>
		/// Rotation is ignored here: the box stays axis-aligned with its scaled size. Unity's
		/// collider bounds enclose the rotated shape.
		/// </summary>
		internal Bounds bounds => new Bounds(transform.position, Vector3.Scale(size, transform.localScale));
	}

	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = default;
			bool hit = false;
			// A box that contains the ray's origin counts as hit at distance 0 here, while Unity's
			// raycast doesn't detect a collider the ray starts inside.
			foreach (var c in Engine.objects.Where(g => g.activeInHierarchy && (layerMask & (1 << g.layer)) != 0).SelectMany(g => g.comps).OfType<Collider>())
				if (c.bounds.IntersectRay(ray, out float d) && d <= maxDistance && (!hit || d < hitInfo.hitDistance))
				{
					hit = true;
					hitInfo = new RaycastHit { hitCollider = c, hitDistance = d, hitPoint = ray.GetPoint(d) };
				}
			return hit;
		}
	}

	public class Renderer : Component
	{
		Material shared, instance;
		public Material sharedMaterial { get => shared; set { shared = value; instance = null; } }
		/// <summary>The first get clones sharedMaterial (or a default material when there is none) into this renderer's own copy.</summary>
		public Material material
		{
			// The copy keeps the shared material's name here, while Unity's copy gets "
			// (Instance)" added to it.
			get { if (instance == null) shared = instance = shared != null ? new Material(shared) : new Material("Default-Material"); return instance; }
			set { shared = instance = value; }
		}
	}

	public sealed class SpriteRenderer : Renderer
	{
		public Color color { get; set; } = Color.white;
	}

	[RequireComponent(typeof(Renderer))]
	public sealed class ParticleSystem : Component { }

	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		public float time { get; set; }
		/// <summary>Nothing is heard here: Play and Pause change nothing, Stop rewinds.</summary>
		public void Play() { }
		public void Pause() { }
		public void Stop() => time = 0;
	}

	public sealed class AudioClip : Object { }

	public sealed class GUITexture : Behaviour
	{
		public Texture texture { get; set; }
		public Rect pixelInset { get; set; }
	}

	public class Material : Object
	{
		readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		public Material(string shader) { name = shader; }
		public Material(Material source)
		{
			name = source.name;
			renderQueue = source.renderQueue;
			foreach (var kv in source.textures) textures[kv.Key] = kv.Value;
		}
		public int renderQueue { get; set; } = 2000;
		public Texture mainTexture { get => textures.TryGetValue("_MainTex", out var t) ? t : null; set => SetTexture("_MainTex", value); }
		public void SetTexture(string name, Texture value) => textures[name] = value;
	}

	public sealed class Sprite : Object { }
}
