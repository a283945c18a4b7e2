using UnityEngine;

/// <summary>
/// The last step of the first-prestige chain: after the first upgrades of the new run, a message
/// tells that the prestige bonus multiplies every income. The player closes it.
/// </summary>
public class TutorialPrestige12 : TutorialBase
{
	[SerializeField] private UILabel m_label_description = null;

	public static void register()
	{
		if(TutorialManager.is_complete<TutorialPrestige12>()) { return; }

		TutorialBase.on_tutorial_dismiss_event += on_tutorial_dismiss_listener;
	}

	protected override void on_show_start()
	{
		base.on_show_start();

		UIHelper.set_loc(m_label_description, "TUTORIAL_PRESTIGE_12", StringDefinitions.build_percent(PlayerManager.get_prestige_income_bonus(LineageType.Earth)));
	}

	private static void on_tutorial_dismiss_listener(TutorialBase tutorial)
	{
		if(tutorial is TutorialPrestige11)
		{
			unsubscribe_and_show();
		}
	}

	private static void unsubscribe_and_show()
	{
		TutorialBase.on_tutorial_dismiss_event -= on_tutorial_dismiss_listener;

		TutorialManager.show<TutorialPrestige12>();
	}
}
