/*
 * Lists the active lineage's kingdoms that are unlocked or have had a house purchase, so gold
 * empire currency can be spent on gilded franchise upgrades. Every dismiss sets m_is_data_dirty,
 * and fetch_data clears it when it builds the list. on_show_start passes the flag to
 * refresh_scrollable_base. scroll_to_affordable scrolls to the first listed kingdom with a
 * purchased, not fully gilded franchise whose next gilded level the player can afford.
 */
using System.Collections.Generic;
using UnityEngine;



public class ScreenGoldEmpire : ScreenScrollable
{
	[SerializeField]
	private WidgetPlayerResource m_widget_currency_gold_empire;

	private bool m_is_data_dirty;



	public WidgetPlayerResource WidgetCurrencyGoldEmpire															{ get { return m_widget_currency_gold_empire; } }



	public void on_currency_gold_empire_click()
	{
		PopupManager.show<PopupCurrencyGoldEmpireOffer>(UIShowSource.ScreenGoldEmpireButtonCurrencyGoldEmpire);
	}

	public Coroutine scroll_to_affordable()
	{
		ISortable target = null;
		var amount = PlayerResourceManager.get_amount(PlayerResourceType.CurrencyGoldEmpire);

		for (int i = 0; ((i < m_scrollable_base.Data.Length) && (target == null)); i++)
		{
			var kingdom_definition = (m_scrollable_base.Data[i] as KingdomDefinition);
			var franchises = BuildingManager.get_franchises(kingdom_definition.KingdomType);

			for (int j = 0; ((j < franchises.Count) && (target == null)); j++)
			{
				var franchise = franchises[j];

				if (franchise == null || !franchise.IsPurchased || franchise.IsMaxedGilded)
				{
					continue;
				}

				// Cost of the next gilded level: a franchise at level 2 is priced for level 3.
				var cost = franchise.Definition.get_gilded_upgrade_cost(franchise.GildedLevel + 1);

				if (cost <= amount)
				{
					target = kingdom_definition;
				}
			}
		}

		// If nothing is affordable, target stays null and is passed on as is.
		return m_scrollable_base.scroll_to_data(target);
	}



	protected override void on_show_start()
	{
		base.on_show_start();
		refresh_scrollable_base(m_is_data_dirty);
	}

	protected override void on_dismiss_start()
	{
		base.on_dismiss_start();
		m_is_data_dirty = true;
	}

	protected override ISortable[] fetch_data()
	{
		if (!IsShowing)
		{
			return (new ISortable[0]);
		}

		var kingdoms = KingdomManager.KINGDOMS[KingdomManager.ActiveLineage];
		var kingdom_definitions = new List<KingdomDefinition>(2);

		for (int i = 0; (i < kingdoms.Count); i++)
		{
			var kingdom_type = kingdoms[i];

			// A kingdom is left out only when it is both locked and has no house purchases.
			if (!KingdomManager.is_kingdom_unlocked(kingdom_type) && Statistics.get_num_house_purchases(kingdom_type) <= 0)
			{
				continue;
			}

			kingdom_definitions.Add(KingdomManager.get_kingdom_definition(kingdom_type));
		}

		m_is_data_dirty = false;
		return (kingdom_definitions.ToArray());
	}
}
