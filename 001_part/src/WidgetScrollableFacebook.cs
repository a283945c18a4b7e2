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
}
