// Stand-in for Unity's Component and Behaviour: the parts attached to a GameObject.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Component passes each lookup, tag and message call on to its game object, so all of these
	/// need m_game_object to be set. Behaviour adds the enabled flag, and a change to it reaches
	/// the engine's OnEnable and OnDisable handling only for a MonoBehaviour.
	/// </summary>
	public class Component : Object
	{
		#region Variables and Properties

		internal GameObject m_game_object;

		public GameObject gameObject { get { return m_game_object; } }
		public Transform transform { get { return m_game_object != null ? m_game_object.transform : null; } }

		public string tag
		{
			get { return m_game_object.tag; }
			set { m_game_object.tag = value; }
		}

		public Collider collider { get { return GetComponent<Collider>(); } }

		internal override string read_name() { return m_game_object != null ? m_game_object.name : base.read_name(); }

		internal override void write_name(string value)
		{
			if (m_game_object != null) { m_game_object.name = value; }
			else { base.write_name(value); }
		}

		internal override bool is_alive() { return !m_destroyed && m_game_object != null; }

		#endregion

		#region Components

		public T GetComponent<T>() { return m_game_object.GetComponent<T>(); }
		public Component GetComponent(Type type) { return m_game_object.GetComponent(type); }
		public Component GetComponent(string type) { return m_game_object.GetComponent(type); }
		public T[] GetComponents<T>() { return m_game_object.GetComponents<T>(); }
		public Component[] GetComponents(Type type) { return m_game_object.GetComponents(type); }
		public T GetComponentInChildren<T>() { return m_game_object.GetComponentInChildren<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive) { return m_game_object.GetComponentInChildren<T>(includeInactive); }
		public Component GetComponentInChildren(Type type, bool includeInactive = false) { return m_game_object.GetComponentInChildren(type, includeInactive); }
		public T[] GetComponentsInChildren<T>() { return m_game_object.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_game_object.GetComponentsInChildren<T>(includeInactive); }
		public void GetComponentsInChildren<T>(bool includeInactive, List<T> result) { m_game_object.GetComponentsInChildren<T>(includeInactive, result); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) { return m_game_object.GetComponentsInChildren(type, includeInactive); }
		public T GetComponentInParent<T>() { return m_game_object.GetComponentInParent<T>(); }
		public Component GetComponentInParent(Type type) { return m_game_object.GetComponentInParent(type); }
		public T[] GetComponentsInParent<T>(bool includeInactive = false) { return m_game_object.GetComponentsInParent<T>(includeInactive); }

		public bool CompareTag(string tag) { return m_game_object.CompareTag(tag); }

		#endregion

		#region Messages

		public void SendMessage(string methodName) { m_game_object.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { m_game_object.SendMessage(methodName, value); }
		public void SendMessage(string methodName, SendMessageOptions options) { m_game_object.SendMessage(methodName, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { m_game_object.SendMessage(methodName, value, options); }
		public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { m_game_object.SendMessageUpwards(methodName, value, options); }
		public void SendMessageUpwards(string methodName, SendMessageOptions options) { m_game_object.SendMessageUpwards(methodName, options); }
		public void BroadcastMessage(string methodName) { m_game_object.BroadcastMessage(methodName); }
		public void BroadcastMessage(string methodName, object parameter) { m_game_object.BroadcastMessage(methodName, parameter); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { m_game_object.BroadcastMessage(methodName, options); }
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) { m_game_object.BroadcastMessage(methodName, parameter, options); }

		#endregion
	}

	public class Behaviour : Component
	{
		internal bool m_enabled = true;

		public bool enabled
		{
			get { return m_enabled; }
			set
			{
				if (m_enabled == value) { return; }
				m_enabled = value;
				if (this is MonoBehaviour behaviour) { Engine.refresh_enabled(behaviour); }
			}
		}

		public bool isActiveAndEnabled
		{
			get { return m_enabled && m_game_object != null && m_game_object.activeInHierarchy; }
		}
	}
}
