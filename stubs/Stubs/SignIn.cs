// Stand-in for the host's sign-in service helpers. Sign-in is not rebuilt: the signed-in state is
// the OLB_SIGNIN_TOKEN setting.
using System.Net;
using System.Net.NetworkInformation;
using ManagedCommon.Utils.Tracing;
using StandIns;

namespace ROAHelper.Model
{
    public class IUSOptions
    {
        public IUSOptions(string userId, bool forceRefresh)
        {
            UserId = userId;
        }

        public string UserId { get; }
    }
}

namespace ROAHelper.Utils
{
    using ROAHelper.Model;

    public static class IUSHelper
    {
        /// <summary>
        /// The bearer header while a user is signed in, else null.
        /// </summary>
        public static WebHeaderCollection GetOAuth2Header(IUSOptions options)
        {
            string token = Settings.Get("OLB_SIGNIN_TOKEN");
            if (token.Length == 0)
            {
                return null;
            }
            WebHeaderCollection headers = new WebHeaderCollection();
            headers.Add("Authorization", "Bearer " + token);
            return headers;
        }

        public static void RefreshWebSessionSync(IUSOptions options)
        {
            TraceMessage.Info("sign-in: web session refreshed for " + options.UserId);
        }
    }

    public static class ShowExpiryMessage
    {
        public static bool IsInternetConnectionAvailable()
        {
            return NetworkInterface.GetIsNetworkAvailable();
        }
    }
}
