/*
 * Contract for reporting a screen view by page name to analytics.
 */
namespace velreZo.CheckPlaca.App.Interfaces
{
    public interface IGoogleAnalytics
    {
        void SendScreen(string pageNameToTrack);
    }
}
