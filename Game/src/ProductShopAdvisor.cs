using System.Collections.Generic;

/// <summary>
/// A shop product that gives one advisor, offered daily: each day every advisor slot of the shop
/// offers another gacha advisor of the active lineage.
/// </summary>
public class ProductShopAdvisor : ProductShop
{
	#region Member

	private int m_day = -1;

	#endregion

	#region Properties

	public AdvisorBase Advisor { get; private set; }

	public int DailyCounter { get; private set; }

	#endregion

	#region ProductShop

	/// <summary>
	/// Two advisors on a double advisor day, otherwise one.
	/// </summary>
	public override double Amount
	{
		get { return ProductManager.IsDoubleAdvisorDay ? 2d : 1d; }
	}

	public override bool IsAvailable
	{
		get { return Advisor != null && !Advisor.IsMaxLevel; }
	}

	/// <summary>
	/// The day number changes at the daily reset, so the offer and the daily counter change with it.
	/// </summary>
	public override void refresh()
	{
		base.refresh();

		int day = (int)(Main.Midnight / Main.SECONDS_IN_DAY);
		if (day != m_day)
		{
			m_day = day;
			DailyCounter = 0;
		}

		List<AdvisorBase> advisors = AdvisorManager.get_advisors(LineageType, true).FindAll(x => x.IsGacha && !x.IsDebugOnly);
		int slot = (int)ProductVariant - (int)Variant.AdvisorOne;
		Advisor = (slot >= 0 && slot < advisors.Count) ? advisors[(day + slot) % advisors.Count] : null;
		localize_strings();
	}

	/// <summary>
	/// The product is named after the advisor it offers.
	/// </summary>
	public override void localize_strings()
	{
		base.localize_strings();
		if (Advisor != null)
		{
			m_display_name_localized = Advisor.DisplayName;
		}
	}

	protected override void claim()
	{
		Advisor.increment_count((int)Amount, AdvisorSource.Shop);
		DailyCounter++;
	}

	#endregion
}
