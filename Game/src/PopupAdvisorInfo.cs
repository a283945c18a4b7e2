/*
 * Popup that shows one advisor's details. show stores the advisor from the arguments before the
 * base show runs, so on_show_start can fill the widget.
 */
using UnityEngine;

public class PopupAdvisorInfo : PopupBase {
	#region Inspector
	[SerializeField] private WidgetScrollableAdvisor m_widget_advisor_info;
	#endregion

	#region Properties
	public AdvisorBase Advisor { get; private set; }
	#endregion

	#region Methods
	public override void show(params object[] args) {
		// With no arguments, nothing is shown.
		if(args.Length > 0) {
			invoke_show(args.get<AdvisorBase>(), args);
		}
	}
	
	protected override void on_show_start() {
		base.on_show_start();
		m_widget_advisor_info.populate(Advisor);
	}
	#endregion
	
	#region Private Methods
	private void invoke_show(AdvisorBase advisor, params object[] args) {
		// Set before base.show so that on_show_start reads this advisor.
		Advisor = advisor;
		base.show(args);
	}
	#endregion
}
