using System;
using UnityEngine;

/// <summary>
/// Shows the income earned while the game was closed and collects it.
/// </summary>
public class PopupOfflineIncome : PopupBase
{
	public enum Variant
	{
		Invalid = -1,
		Default,
		Incent,
	}

	[SerializeField] private UILabel m_label_amount;
	[SerializeField] private UILabel m_label_duration;

	private static PlayerResourceDelta s_income;
	private static double s_seconds;

	public static Variant ActiveVariant { get; private set; }
	public static bool IsPending { get; private set; }

	/// <summary>
	/// The income of seconds away, waiting for the popup; none when it is zero.
	/// </summary>
	public static void set_pending(PlayerResourceDelta income, double seconds)
	{
		s_income = income;
		s_seconds = seconds;
		IsPending = income != null && income.Amount > 0d;
		ActiveVariant = IsPending ? Variant.Default : Variant.Invalid;
	}

	public static bool show_if_pending(UIShowSource source)
	{
		if (!IsPending)
		{
			return false;
		}

		PopupManager.show<PopupOfflineIncome>(source);
		return true;
	}

	public void on_collect_click()
	{
		dismiss();
	}

	protected override void on_show_start()
	{
		base.on_show_start();

		UIHelper.set_value(m_label_amount, s_income);
		UIHelper.set_timer(m_label_duration, s_seconds);
	}

	/// <summary>
	/// However the popup closes, the income is collected.
	/// </summary>
	protected override void on_dismiss_start()
	{
		base.on_dismiss_start();

		if (IsPending)
		{
			IsPending = false;
			PlayerResourceManager.add_amount(s_income, PlayerResourceSource.Franchise);
			FlyoffManager.show_popup_resource_flyoffs(this, s_income);
		}
	}
}
