/*
 * Serializable pointer to a Resources path with an async-load flag; the empty default path makes
 * ResourceManager's create and request_prefab return null.
 */
using System;
using UnityEngine;

[Serializable]
public class ResourceID
{
	#region Variables and Properties

	[SerializeField] private string m_path = string.Empty;
	[SerializeField] private bool m_is_loaded_async = false;

	public string Path
	{
		get { return m_path; }
	}

	public bool IsLoadedAsync
	{
		get { return m_is_loaded_async; }
		set { m_is_loaded_async = value; }
	}

	#endregion

	#region Constructors

	public ResourceID()
	{
	}

	public ResourceID(string path)
	{
		m_path = path;
	}

	#endregion
}
