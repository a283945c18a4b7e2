// Stand-in for the Facebook SDK's entry class: only the app id the debug menu prints; it names no real app.
namespace Facebook.Unity
{
    public static class FB
    {
        #region Properties

        public static string AppId { get { return "local-app"; } }

        #endregion
    }
}
