// Stand-ins for the host's customer-central client (sign-up objects, per-bank configuration and
// the set-up proxy that finds the institution directory) and its exception library.
using System;
using System.IO;

namespace OLBCustomerCentralClient
{
    public interface ISignUp
    {
    }

    public interface ITransactionDownload
    {
    }

    public class InstitutionKey
    {
    }

    public class QuestionBase
    {
    }

    public class MockCCManager
    {
        private class SignUp : ISignUp
        {
        }

        private class TransactionDownload : ITransactionDownload
        {
        }

        public bool CustomerSetupDone { get; set; }

        public ISignUp GetSignup()
        {
            return new SignUp();
        }

        public ITransactionDownload GetTransactionDownload()
        {
            return new TransactionDownload();
        }
    }

    public class MockSetUpProxy
    {
        /// <summary>
        /// The institution directory file that ships beside the library.
        /// </summary>
        public string GetFIDirPath()
        {
            return Path.Combine(Path.GetDirectoryName(typeof(MockSetUpProxy).Assembly.Location), "FIDIR.txt");
        }
    }

    /// <summary>
    /// Configuration of the bank-feeds widgets, read from the configuration engine's section
    /// OLBEWC_V2.
    /// </summary>
    public class CCConfigurationManager
    {
        private const string Section = "OLBEWC_V2";
        private readonly string _bid;

        public CCConfigurationManager(string bid)
        {
            _bid = bid;
        }

        private static string Get(string key)
        {
            return ManagedConfigEngine.ConfigEngine.Instance.GetValue(Section, key);
        }

        /// <summary>
        /// True for the banks listed (comma-separated) in ExternalBrowserBIDs.
        /// </summary>
        public bool canLaunchExternalBrowserForBID()
        {
            return Array.IndexOf(Get("ExternalBrowserBIDs").Split(','), _bid) >= 0;
        }

        public string GetEWCDiscoWarningKBLinkForBID()
        {
            return Get("EWCDiscoWarningKBLink");
        }

        public static string GetFDPRefreshConnectionUrl()
        {
            return Get("FDPRefreshConnectionUrl");
        }

        public static string GetFDPStatusConnectionUrl()
        {
            return Get("FDPStatusConnectionUrl");
        }

        public static bool IsIDXComposableAPIsEnabled()
        {
            return Get("IDXComposableAPIs").Equals("true", StringComparison.OrdinalIgnoreCase);
        }
    }
}

namespace CCExceptionHandling
{
    public class CCExceptionBase : Exception
    {
        public CCExceptionBase(string message) : base(message)
        {
        }
    }
}
