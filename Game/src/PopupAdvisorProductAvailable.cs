/// <summary>
/// Stores the AdvisorBase found among the show arguments in Advisor, then runs the base show.
/// </summary>
public class PopupAdvisorProductAvailable : PopupBase
{
	#region Properties
	public AdvisorBase Advisor { get; private set; }
	#endregion

	#region PopupBase
	public override void show(params object[] args)
	{
		Advisor = args.get<AdvisorBase>();
		base.show(args);
	}
	#endregion
}
