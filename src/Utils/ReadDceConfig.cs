/*
 * Reads the bank feeds service URL from the configuration engine under a fixed section and key;
 * any exception from that lookup is logged and swallowed rather than passed on.
 */
namespace OLB_Center.WPF.Utils
{
    using System;
    using ManagedCommon.Utils.Tracing;

    public class ReadDceConfig
    {
        public const string DCE_FDP_BANKFEEDSSERVICE_ENDPOINT = "BankFeedsServiceEndpoint";
        public const string DCE_FDPWORKFLOW_KEY = "OLBEWC_V2";

        protected static string GetConfigValue(string section, string key)
        {
            return ManagedConfigEngine.ConfigEngine.Instance.GetValue(section, key);
        }

        public static string GetBankFeedsServiceUrlfromDCE()
        {
            // Stays empty if the lookup throws, so callers get an empty string instead of an
            // exception.
            string bankFeedsServiceUrl = string.Empty;
            try
            {
                bankFeedsServiceUrl = ReadDceConfig.GetConfigValue(DCE_FDPWORKFLOW_KEY, DCE_FDP_BANKFEEDSSERVICE_ENDPOINT);
            }
            catch (Exception)
            {
                TraceMessage.Info("IDX::Failed to get the BankFeedsServiceUrl from DCE. Using the Production Url");
            }
            return bankFeedsServiceUrl;
        }
    }
}
