using System;
using UnityEngine;

/// <summary>
/// Offers the pending lucky event: accept it, or watch a video to double it.
/// </summary>
public class PopupLuckyEvent : PopupBase
{
	[SerializeField] private UIButton m_button_accept;

	public static event Action on_watch_click_event;

	public Transform ButtonAcceptTransform { get { return m_button_accept.transform; } }

	public void on_accept_click()
	{
		throw new NotImplementedException();
	}

	public void on_watch_click()
	{
		if (on_watch_click_event != null)
			on_watch_click_event();

		throw new NotImplementedException();
	}
}
