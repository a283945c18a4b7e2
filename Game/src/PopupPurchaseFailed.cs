/// <summary>
/// Popup that adds nothing to the behaviour PopupBase supplies.
/// </summary>
public class PopupPurchaseFailed : PopupBase {
}
