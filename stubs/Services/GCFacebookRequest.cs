// Stand-in for the Facebook wrapper's incoming app request: who sent it and its request type.
public class GCFacebookRequest
{
    #region Properties

    public string Id { get; private set; }

    public GCFacebookFriend Friend { get; private set; }

    public string RequestType { get; private set; }

    #endregion

    #region Methods

    public GCFacebookRequest(string id, GCFacebookFriend friend, string request_type)
    {
        Id = id;
        Friend = friend;
        RequestType = request_type;
    }

    #endregion
}
