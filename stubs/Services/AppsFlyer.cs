// Stand-in for the AppsFlyer attribution SDK: each event goes to the same log file as the analytics.
public static class AppsFlyer
{
    #region Methods

    public static void track_event(string event_name)
    {
        Metrics.append_line("AppsFlyer " + event_name);
    }

    #endregion
}
