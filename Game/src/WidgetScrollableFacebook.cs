using UnityEngine;

/// <summary>
/// A row of the Facebook friend lists: a friend, or an incoming request with its sender, that the
/// player can select.
/// </summary>
public class WidgetScrollableFacebook : WidgetScrollable
{
	/// <summary>
	/// The entry behind a row. A request entry's friend is the request's sender.
	/// </summary>
	public class WidgetData : ISortable
	{
		public GCFacebookFriend Friend { get; private set; }
		public GCFacebookRequest Request { get; private set; }
		public bool IsSelected { get; set; }

		public string UniqueID { get { return Request != null ? Request.Id : (Friend != null ? Friend.Id : string.Empty); } }
		public string DisplayName { get { return Friend != null ? Friend.FullName : string.Empty; } }
		public int SortWeight { get { return 0; } }

		public WidgetData(GCFacebookFriend friend)
		{
			Friend = friend;
		}

		public WidgetData(GCFacebookRequest request)
		{
			Request = request;
			Friend = request != null ? request.Friend : null;
		}
	}

	[SerializeField] private UILabel m_label_name;
	[SerializeField] private UILabel m_label_request;
	[SerializeField] private UIToggle m_toggle_selected;

	#region Buttons

	/// <summary>
	/// Selects or deselects the row; the list updates its buttons.
	/// </summary>
	public void on_select_click()
	{
		WidgetData data = Data as WidgetData;
		if (data == null)
			return;

		data.IsSelected = !data.IsSelected;
		refresh();

		ScreenFacebookScrollable screen = Owner as ScreenFacebookScrollable;
		if (screen != null)
			screen.on_widget_toggle();
	}

	#endregion

	#region WidgetScrollable

	public override void refresh()
	{
		WidgetData data = Data as WidgetData;
		if (data == null)
			return;

		name = data.UniqueID;
		UIHelper.set_value(m_label_name, data.DisplayName);
		UIHelper.set_value(m_label_request, data.Request != null ? data.Request.RequestType : string.Empty);
		m_toggle_selected.value = data.IsSelected;
	}

	#endregion
}
