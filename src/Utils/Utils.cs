namespace OLB_Center.WPF.Utils
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using ManagedCommon.Utils.Tracing;

    public static class Utils
    {
        /// <summary>
        /// Credential error codes of the widgets' composable API replies, in lower case.
        /// </summary>
        public static readonly List<string> IDX_3_0_ErrorCodeList = new List<string>
        {
            "fdp-103", "fdp-108", "fdp-109", "fdp-185", "fdp-187", "fdp-350", "fdp-351", "fdp-352", "fdp-378"
        };

        public static string GetFDPServiceURL()
        {
            return ReadDceConfig.GetBankFeedsServiceUrlfromDCE();
        }

        /// <summary>
        /// Opens the widget in the system browser.
        /// </summary>
        public static void LaunchFdpWidgetInExternalBrowser(string url, string bankName, int launchType, string kbLink)
        {
            TraceMessage.Info("IDX::LaunchFdpWidgetInExternalBrowser: opening " + url);
            try
            {
                Process.Start(url);
            }
            catch (Exception e)
            {
                TraceMessage.Error("IDX::LaunchFdpWidgetInExternalBrowser failed for " + bankName + ": " + e.Message);
            }
        }
    }
}
