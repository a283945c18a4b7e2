/// <summary>
/// Popup with no behavior of its own beyond PopupBase.
/// </summary>
public class PopupPurchaseRestored : PopupBase {}
