using System.Net.NetworkInformation;

namespace OmenFeedback.Utilities
{
    public static class Networking
    {
        /// <summary>
        /// Tells whether any network connection is available.
        /// </summary>
        public static bool IsConnectedToInternet()
        {
            return NetworkInterface.GetIsNetworkAvailable();
        }
    }
}
