/// <summary>
/// An owned advisor in the advisor selection: a tap puts it in the selected slot.
/// </summary>
public class WidgetScrollableAdvisorSelection : WidgetScrollableAdvisor
{
	public override void on_click()
	{
		PopupAdvisors popup = Owner as PopupAdvisors;
		if (popup != null && Advisor != null)
		{
			popup.on_select_advisor_click(this);
		}
	}
}
