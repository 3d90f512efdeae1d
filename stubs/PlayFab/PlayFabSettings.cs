// Plain stand-in for the PlayFab SDK (PlayFab namespace): client settings.
namespace PlayFab
{
    public static class PlayFabSettings
    {
        public static string TitleId { get; set; }
        public static string ProductionEnvironmentUrl { get; set; } = "local";
    }
}
