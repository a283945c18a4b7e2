/*
 * Base class for steps that move a UI widget under the tutorial's interaction overlay, placing it
 * on the overlay's layer, and move it back on dismiss or tombstone. Subclasses supply the widget
 * through fetch_widget_transform. position_interaction records the widget's parent, local position
 * and sibling index, reparents the widget and starts a coroutine. That coroutine dismisses the
 * step when the overlay moves out of range or when the widget or its old parent goes inactive.
 */
using System.Collections;
using UnityEngine;

public abstract class TutorialInteractionHighlight : TutorialBase
{
	[SerializeField] protected GameObject m_interaction;
	/// <summary>
	/// A value of 0 activates the overlay at once, and a positive value hides it and activates it
	/// after that many seconds. A negative value matches neither branch.
	/// </summary>
	[SerializeField] protected float m_interaction_delay;

	protected abstract Transform fetch_widget_transform();

	/// <summary>
	/// These four fields hold the widget's original placement for revert_interaction.
	/// </summary>
	protected Transform m_widget_parent_default = null;
	protected Vector2 m_widget_position = Vector2.zero;
	protected int m_widget_sibling_index = 0;
	protected Transform m_widget_transform = null;

	//
	// Protected Methods
	//
	protected override void on_show_start()
	{
		base.on_show_start();

		// Without an overlay, nothing is positioned and no validation coroutine runs.
		if (m_interaction == null)
		{
			return;
		}

		if (m_interaction_delay == 0.0f)
		{
			set_interaction_active();
		}

		if (m_interaction_delay > 0.0f)
		{
			NGUITools.SetActive(m_interaction, false);
			GameHelperTycoon.wait_to_call(this, set_interaction_active, m_interaction_delay);
		}
	}

	protected override void on_dismiss_start()
	{
		// Reverted before the dismiss event, as the step it starts may highlight the same widget
		revert_interaction();

		base.on_dismiss_start();
	}

	protected virtual void set_interaction_active()
	{
		NGUITools.SetActive(m_interaction, true);
		position_interaction();
	}

	protected virtual void position_interaction()
	{
		m_widget_transform = fetch_widget_transform();
		// With no widget there is nothing to highlight, so the step dismisses itself.
		if (m_widget_transform == null)
		{
			dismiss();
			return;
		}

		m_interaction.transform.position = GameHelperTycoon.screen_position(m_widget_transform);
		m_widget_parent_default = m_widget_transform.parent;
		m_widget_position = m_widget_transform.localPosition;
		m_widget_sibling_index = m_widget_transform.GetSiblingIndex();
		// Assigning Transform.parent keeps the world position, which is why localPosition is saved
		// above and restored in revert_interaction.
		m_widget_transform.parent = m_interaction.transform;
		NGUITools.SetLayer(m_widget_transform.gameObject, m_interaction.gameObject.layer);
		NGUITools.MarkParentAsChanged(m_widget_transform.gameObject);

		StartCoroutine(interaction_validation_coroutine());
	}

	//
	// Private Methods
	//
	protected override void on_tombstone()
	{
		base.on_tombstone();

		revert_interaction();
	}

	private void revert_interaction()
	{
		if (m_widget_transform == null)
		{
			return;
		}

		// The parent is restored first, because the sibling index and the local position are
		// relative to it.
		m_widget_transform.parent = m_widget_parent_default;
		m_widget_transform.SetSiblingIndex(m_widget_sibling_index);
		m_widget_transform.localPosition = m_widget_position;
		NGUITools.SetLayer(m_widget_transform.gameObject, m_widget_parent_default.gameObject.layer);
		NGUITools.MarkParentAsChanged(m_widget_transform.gameObject);
	}

	private IEnumerator interaction_validation_coroutine()
	{
		yield return UIManager.WAIT_FOR_UI_REFRESH;
		if (m_interaction == null)
		{
			yield break;
		}

		Transform interaction_transform = m_interaction.transform;
		// Captured once, so this loop does not see later changes to the fields.
		GameObject target = (m_widget_transform != null ? m_widget_transform.gameObject : null);
		GameObject parent = (m_widget_parent_default != null ? m_widget_parent_default.gameObject : null);

		while (true)
		{
			yield return UIManager.WAIT_FOR_UI_REFRESH;
			// Dismisses when the active overlay's y position leaves the range -1 to 1, for example
			// at a y of 1.2 or -1.5.
			if (m_interaction.activeSelf && (interaction_transform.position.y < -1.0f || interaction_transform.position.y > 1.0f))
			{
				dismiss();
			}
			else if (target != null && !target.activeSelf)
			{
				dismiss();
			}
			else if (parent != null && !parent.activeInHierarchy)
			{
				dismiss();
			}
		}
	}
}
