// Stand-in for Unity's colliders and ray casts: box bounds from the transform, a plain ray-box test.
using System;

namespace UnityEngine
{
	public struct LayerMask
	{
		private int m_mask;

		public int value { get { return m_mask; } set { m_mask = value; } }

		public static implicit operator int(LayerMask mask) { return mask.m_mask; }
		public static implicit operator LayerMask(int mask) { return new LayerMask { m_mask = mask }; }

		/// <summary>
		/// Only the built-in layers 0 to 5 have names here, while Unity also resolves layers named
		/// in the project settings.
		/// </summary>
		private static readonly string[] NAMES = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };

		public static int NameToLayer(string layerName)
		{
			return Array.IndexOf(NAMES, layerName);
		}

		public static string LayerToName(int layer)
		{
			return layer >= 0 && layer < NAMES.Length ? NAMES[layer] : string.Empty;
		}

		public static int GetMask(params string[] layerNames)
		{
			int mask = 0;
			foreach (string layer_name in layerNames)
			{
				int layer = NameToLayer(layer_name);
				if (layer >= 0) { mask |= 1 << layer; }
			}
			return mask;
		}
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; } = Vector3.zero;
		public Vector3 size { get; set; } = Vector3.one;

		public override Bounds bounds
		{
			get
			{
				// Rotation is ignored and the size is only scaled, whereas Unity's bounds enclose
				// the rotated box.
				Vector3 scale = transform.lossyScale;
				Vector3 world_size = Vector3.Scale(size, scale);
				return new Bounds(transform.TransformPoint(center), new Vector3(Math.Abs(world_size.x), Math.Abs(world_size.y), Math.Abs(world_size.z)));
			}
		}
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger { get; set; }
		public Vector2 offset { get; set; } = Vector2.zero;
		public virtual Bounds bounds { get { return new Bounds(transform.TransformPoint(offset), Vector3.zero); } }
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size { get; set; } = Vector2.one;

		public override Bounds bounds
		{
			get
			{
				Vector3 scale = transform.lossyScale;
				return new Bounds(transform.TransformPoint(offset), new Vector3(Math.Abs(size.x * scale.x), Math.Abs(size.y * scale.y), 0.0f));
			}
		}
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Vector3 point { get; internal set; }
		public float distance { get; internal set; }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	public static class Physics
	{
		public const int IgnoreRaycastLayer = 4;
		public const int DefaultRaycastLayers = -5;
		public const int AllLayers = -1;

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			hitInfo = new RaycastHit();
			bool found = false;
			// Only BoxColliders are tested, unlike Unity, which casts against every collider type.
			foreach (Collider collider in Object.FindObjectsOfType<BoxCollider>())
			{
				if (!collider.enabled || (layerMask & (1 << collider.gameObject.layer)) == 0) { continue; }
				float distance;
				if (!collider.bounds.IntersectRay(ray, out distance) || distance > maxDistance) { continue; }
				if (found && distance >= hitInfo.distance) { continue; }
				found = true;
				hitInfo = new RaycastHit { collider = collider, distance = distance, point = ray.GetPoint(distance) };
			}
			return found;
		}

		public static bool Raycast(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			RaycastHit hit;
			return Raycast(ray, out hit, maxDistance, layerMask);
		}
	}
}
