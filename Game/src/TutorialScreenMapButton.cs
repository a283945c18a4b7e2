using UnityEngine;

/// <summary>
/// Tutorial interaction highlight for showing new buttons added to map screen.
/// </summary>
public abstract class TutorialScreenMapButton : TutorialInteractionHighlight
{
	/// <summary>
	/// Only the vertical position follows the widget each frame; x is kept from the prefab and z is
	/// forced to 0.
	/// </summary>
	[SerializeField]
	protected Transform m_offset;

	/// <summary>
	/// Cached from the highlighted button so dismissing can stop the pulse and reset its scale.
	/// </summary>
	private TweenScale m_tween_scale;


    #region TutorialBase

	/// <summary>
	/// Adds the listeners associated with the tutorial.
	/// </summary>
	protected override void add_listeners()
	{
		// Classes that inherit should override as necessary and call base first
		base.add_listeners();

		// Register for popup show events
		PopupBase.on_popup_show_event += on_popup_show_listener;
	}

	/// <summary>
	/// Called first frame of the fading animation for dismiss.
	/// </summary>
	protected override void on_dismiss_start()
	{
		// Classes that inherit should override as necessary and call base first
		base.on_dismiss_start();

		// Disable tween scale
		if (m_tween_scale != null)
		{
			// Scale is reset to one, otherwise the button could stay frozen at a mid-tween size
			// after dismissal.
			m_tween_scale.enabled = false;
			m_widget_transform.localScale = Vector3.one;
		}

		// Unsubscribe for popup show events
		PopupBase.on_popup_show_event -= on_popup_show_listener;
	}

	/// <summary>
	/// Position interaction relative to widget transform.
	/// </summary>
	protected override void position_interaction()
	{
		// Call on super
		base.position_interaction();

		// Grab tween scale
		m_tween_scale = m_widget_transform.GetComponent<TweenScale>();

		// The pulse is optional; buttons without a TweenScale are highlighted without scaling.
		if (m_tween_scale != null)
		{
			m_tween_scale.enabled = true;
		}
	}

	#endregion

	/// <summary>
	/// On popup show, the tutorial needs to be dismissed as to not block any interactions.
	/// </summary>
	private void on_popup_show_listener(PopupBase popup)
	{
		// If active, dismiss
		if (IsShowing)
		{
			// Only dismisses while showing, so a popup during the fade-out does not dismiss twice.
			dismiss();
		}
	}
	
	/// <summary>
	/// Updates element's position relative to widget transform.
	/// </summary>
	private void Update()
	{
		if (m_offset != null && m_widget_transform != null)
		{
			// Runs every frame because map buttons can move vertically while the tutorial is
			// visible.
			m_offset.position = new Vector3(m_offset.position.x, m_widget_transform.position.y, 0);
		}
	}
}
