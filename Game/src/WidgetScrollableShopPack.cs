using UnityEngine;

/// <summary>
/// A ScreenShop row that shows one pack with its timer.
/// </summary>
public class WidgetScrollableShopPack : WidgetScrollableShop
{
	#region Serialized

	[SerializeField] private UILabel m_label_timer;

	#endregion

	#region Properties

	public UILabel LabelTimer
	{
		get { return m_label_timer; }
	}

	#endregion
}
