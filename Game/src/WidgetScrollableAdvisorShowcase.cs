/// <summary>
/// An advisor of the gacha's showcase, shown or hidden in turn.
/// </summary>
public class WidgetScrollableAdvisorShowcase : WidgetScrollableAdvisor
{
	#region Methods
	public void play_showcase_animation(bool is_showing = true)
	{
		NGUITools.SetActive(gameObject, is_showing);
		if (is_showing)
		{
			play_show_tweens();
		}
		else
		{
			play_hide_tweens();
		}
	}
	#endregion
}
