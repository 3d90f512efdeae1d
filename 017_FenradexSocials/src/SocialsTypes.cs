/*
 * Enums naming the supported social networks and the login and sync states a network goes through.
 */
namespace Fenradex.Socials
{
    public enum SocialNetworkType
    {
        GooglePlay,
        Facebook,
        GameCenter,
        GameCircle,
        Error
    }

    public enum SocialNetworkState
    {
        Unitialized,
        LoggedOut,
        Syncing,
        LoggedIn,
        LoggedInAndSynced
    }
}
