/*
 * Loads prefabs from Resources and keeps one async ResourceRequest per path in a static
 * dictionary. request_prefab and preload start a LoadAsync once per path, and create uses that
 * request if it has finished, otherwise it loads synchronously, then instantiates under a parent.
 * clear_request and unload only drop the cached request, while flush drops every request and asks
 * Unity to unload unused assets.
 */
using System.Collections.Generic;
using UnityEngine;

public static class ResourceManager
{
	#region Variables and Properties

	private static Dictionary<string, ResourceRequest> s_requests = new Dictionary<string, ResourceRequest>();

	#endregion

	#region Create

	/// <summary>
	/// A finished request's asset may be a GameObject, from which T is taken, or a T itself.
	/// is_renamed gives the instance the prefab's name instead of the one Instantiate gives it.
	/// </summary>
	public static T create<T>(ResourceID resource_id, Transform parent, bool is_renamed = false) where T : Component
	{
		if (resource_id == null || string.IsNullOrEmpty(resource_id.Path))
		{
			return null;
		}

		T prefab = null;
		ResourceRequest request = get_request(resource_id);
		if (request != null && request.isDone)
		{
			GameObject asset = request.asset as GameObject;
			prefab = (asset != null) ? asset.GetComponent<T>() : request.asset as T;
		}

		if (prefab == null)
		{
			prefab = Resources.Load<T>(resource_id.Path);
		}

		if (prefab == null)
		{
			return null;
		}

		T instance = Object.Instantiate(prefab, parent, false);
		if (is_renamed)
		{
			instance.name = prefab.name;
		}

		return instance;
	}

	#endregion

	#region Requests

	public static ResourceRequest get_request(ResourceID resource_id)
	{
		ResourceRequest request = null;
		if (resource_id == null || !s_requests.TryGetValue(resource_id.Path, out request))
		{
			return null;
		}

		return request;
	}

	public static ResourceRequest request_prefab(ResourceID resource_id)
	{
		if (resource_id == null || string.IsNullOrEmpty(resource_id.Path))
		{
			return null;
		}

		ResourceRequest request = get_request(resource_id);
		if (request == null)
		{
			request = Resources.LoadAsync<GameObject>(resource_id.Path);
			s_requests[resource_id.Path] = request;
		}

		return request;
	}

	public static void preload<T>(ResourceID resource_id) where T : Component
	{
		request_prefab(resource_id);
	}

	public static void clear_request(ResourceID resource_id)
	{
		if (resource_id != null)
		{
			s_requests.Remove(resource_id.Path);
		}
	}

	public static void unload(ResourceID resource_id)
	{
		clear_request(resource_id);
	}

	public static void flush()
	{
		s_requests.Clear();
		Resources.UnloadUnusedAssets();
	}

	#endregion
}
