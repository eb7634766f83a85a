namespace OLB_Center.WPF.Utils
{
    /// <summary>
    /// It contains all related info about the account received as part of FDP GetManualAccounts Response
    /// </summary>
    public class FDPAccount
    {
        #region public and protected properties
        /// <summary>
        /// Clerical coding account id (Unique Account Identifier) of an account
        /// </summary>
        public string coaRecNum { get; set; }

        /// <summary>
        /// FDP assigned account Id for a new account
        /// </summary>
        public string fdpAccountId { get; set; }

        /// <summary>
        /// Financial institution name of the account
        /// </summary>
        public string bankName { get; set; }

        /// <summary>
        /// The start of day balance for the current day and last known balance for other days.
        /// Used for bill pay.
        /// </summary>
        public string balance { get; set; }

        /// <summary>
        /// Account Type
        /// </summary>
        public string accountType { get; set; }

        /// <summary>
        /// Provider Id
        /// </summary>
        public string providerId { get; set; }

        /// <summary>
        /// Bank Channel Id
        /// </summary>
        public string bankId { get; set; }

        /// <summary>
        /// Masked Account Number last 4 digits
        /// </summary>
        public string maskedAccountNum { get; set; }

        /// <summary>
        /// Credential Set Id
        /// </summary>
        public string credentialSetId { get; set; }

        /// <summary>
        /// Date of present/previous month's last transaction. If not available send ""
        /// </summary>
        public string lastTransactionDate { get; set; }

        #endregion

    }

    /// <summary>
    /// Every field is a string, including balance, dates and counts, so callers parse them. The
    /// fields repeat FDPAccount's and add realm, locale, country and timestamps.
    /// </summary>
    public class GetAccountResponse
    {
        #region public and protected properties
        public string realmId { get; set; }
        public string coaRecNum { get; set; }
        public string fdpAccountId { get; set; }
        public string bankName { get; set; }
        public string balance { get; set; }
        public string accountType { get; set; }
        public string providerId { get; set; }
        public string bankId { get; set; }
        public string maskedAccountNum { get; set; }
        /// <summary>
        /// Kept as text, so an empty or missing date stays a string and is never parsed here.
        /// </summary>
        public string lastTransactionDate { get; set; }
        public string country { get; set; }
        public string locale { get; set; }
        public string createdDate { get; set; }
        public string lastModifiedDate { get; set; }
        public string credentialSetId { get; set; }

        /// <summary>
        /// A count carried as a string; parse it before comparing or summing.
        /// </summary>
        public string numTxnsToReview { get; set; }
        #endregion

    }
}
