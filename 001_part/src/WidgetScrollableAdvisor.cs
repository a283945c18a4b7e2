public class WidgetScrollableAdvisor : WidgetScrollable
{
	#region Methods
	public void populate(AdvisorBase advisor)
	{
		populate(Owner, advisor);
	}

	public float play_hide_tweens()
	{
		throw new System.NotImplementedException();
	}

	public float play_show_tweens(float delay = 0.0f)
	{
		throw new System.NotImplementedException();
	}

	public void show_flavor_text()
	{
		throw new System.NotImplementedException();
	}

	public void show_portrait_body(bool is_showing)
	{
		throw new System.NotImplementedException();
	}
	#endregion
}
