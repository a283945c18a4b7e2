/// <summary>
/// Dismisses itself, then opens the Facebook request flow for crate keys.
/// </summary>
public class PopupFacebookNoRequests : PopupBase
{
    public void on_facebook_request_click()
    {
        dismiss();

        this.show_facebook_request(PlayerResourceType.CrateKey);
    }
}
