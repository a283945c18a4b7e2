public class WidgetScrollableAdvisorShowcase : WidgetScrollableAdvisor
{
	#region Methods
	public void play_showcase_animation(bool is_showing = true)
	{
		throw new System.NotImplementedException();
	}
	#endregion
}
