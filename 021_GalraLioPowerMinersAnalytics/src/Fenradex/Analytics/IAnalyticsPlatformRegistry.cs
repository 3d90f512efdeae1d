/*
 * Lets platform installers add analytics platforms to the shared service.
 */
namespace Fenradex.Analytics
{
    public interface IAnalyticsPlatformRegistry
    {
        void RegisterPlatform(IAnalyticsPlatform platform);
    }
}
