public class AdvisorGacha
{
	#region Properties
	public AdvisorBase SelectedAdvisor { get; private set; }
	public AdvisorBase DebugAdvisor    { get; private set; }
	#endregion

	#region Methods
	public AdvisorBase award_advisor(TierType tier_type)
	{
		throw new System.NotImplementedException();
	}

	public double award_selected_advisor()
	{
		throw new System.NotImplementedException();
	}

	public AdvisorBase[] get_gacha_advisors(out int selected_index)
	{
		throw new System.NotImplementedException();
	}

	public double get_refund_amount(AdvisorRarity rarity)
	{
		throw new System.NotImplementedException();
	}
	#endregion
}
