// Stand-in for the Facebook wrapper's user record: the signed-in user and each of their friends.
using System.Collections.Generic;

public class GCFacebookFriend
{
    #region Properties

    public string Id { get; private set; }

    public string FirstName { get; private set; }

    public string FullName { get; private set; }

    public string Name { get { return FirstName; } }

    public List<string> SecondaryIds { get; private set; }

    internal int Score { get; private set; }

    #endregion

    #region Methods

    public GCFacebookFriend(string id, string first_name, string full_name, List<string> secondary_ids, int score)
    {
        Id = id;
        FirstName = first_name;
        FullName = full_name;
        SecondaryIds = secondary_ids;
        Score = score;
    }

    #endregion
}
