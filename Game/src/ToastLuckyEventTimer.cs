using UnityEngine;

/// <summary>
/// Shows the time left in the running lucky event.
/// </summary>
public class ToastLuckyEventTimer : ToastBase
{
	public override bool is_relevant()
	{
		return LuckyEventManager.CurrentLuckyEventType != LuckyEventType.Invalid;
	}

	protected override void on_show_start()
	{
		base.on_show_start();

		start_timer();
	}

	protected override void fetch_seconds()
	{
		m_seconds = LuckyEventManager.SecondsRemaining;
	}
}
