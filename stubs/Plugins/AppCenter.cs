// Stand-in for Microsoft.AppCenter, .Analytics and .Crashes (not the real SDK): Start accepts the services and does nothing.
using System;

namespace Microsoft.AppCenter
{
    public static class AppCenter
    {
        /// <summary>
        /// Unlike AppCenter, which starts the given services with the app secret, this does nothing
        /// and ignores both arguments.
        /// </summary>
        public static void Start(string appSecret, params Type[] services)
        {
        }
    }
}

namespace Microsoft.AppCenter.Analytics
{
    public class Analytics
    {
    }
}

namespace Microsoft.AppCenter.Crashes
{
    public class Crashes
    {
    }
}
