public class WidgetScrollableAdvisorSelection : WidgetScrollableAdvisor
{
}
