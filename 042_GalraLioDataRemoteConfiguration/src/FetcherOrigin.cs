namespace GalraLio.Data.RemoteConfiguration
{
    /// <summary>
    /// Names of the two config fetchers. AppContext binds them by where they run (Game: the
    /// remote Firebase fetcher; Editor: the one reading Resources), the commands inject them by
    /// where the data comes from, so each pair of names is one name.
    /// </summary>
    public static class FetcherOrigin
    {
        public const string Remote = "RemoteConfigFetcher";
        public const string Game = Remote;

        public const string Local = "LocalConfigFetcher";
        public const string Editor = Local;
    }
}
