namespace OLB_Center.WPF.Utils
{
    using System.Collections.Generic;

    /// <summary>
    /// FDP Add Account Response class.
    /// </summary>
    public class BankFeedsAddAcoountsResponse
    {
        #region public and protected properties
        /// <summary>
        /// It is a list of response received for each account added to FDP
        /// </summary>
        public List<FDPResponseAccount> fdpResponseAccounts { get; set; }
        #endregion
    }
    /// <summary>
    /// It contains response for a particular account
    /// </summary>
    public class FDPResponseAccount
    {
        /// <summary>
        /// contructor for FDPResponseAccount class
        /// </summary>
        public FDPResponseAccount()
        {
            // A deserializer that calls this constructor leaves status as "0" when the payload
            // omits it, instead of null.
            status = "0";
        }


        /// <summary>
        /// Clerical Coding Account Id
        /// </summary>
        public string coaRecNum { get; set; }

        /// <summary>
        /// It is hte status on FDPAddAccount Response
        /// </summary>
        public string status { get; set; }
    }
}
