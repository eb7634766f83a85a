/*
 * Plain data holders with public get/set properties and no behavior. An ErrResponse carries
 * provider, audit and flag fields, plus a list of Statusdetails entries and a list of Accounts.
 * Each Accounts entry carries its own array of Statusdetails. The classes share no state and need
 * no call order, and an unset property keeps its type's default: null for strings, arrays and
 * lists.
 */
using System;

namespace OLB_Center.WPF.Utils
{
    public class ErrResponse
    {
        public string providerId { get; set; }
        public string legacyId { get; set; }
        public string name { get; set; }
        public string logoUrl { get; set; }
        public string phoneNumber { get; set; }
        public string homePageUrl { get; set; }
        public string loginUrl { get; set; }
        public bool showAccountDetail { get; set; }
        public string countryCode { get; set; }
        public bool isPartialOAuthMigration { get; set; }
        public bool isQBCash { get; set; }
        public string[] participatingOfferingIds { get; set; }
        public string channelId { get; set; }
        public string credentialSetId { get; set; }
        public string type { get; set; }
        public string createdBy { get; set; }
        /// <summary>
        /// DateTime is a value type, so an unassigned value reads as DateTime.MinValue, never null.
        /// </summary>
        public DateTime createdTime { get; set; }
        public string lastModifiedBy { get; set; }
        public DateTime lastModifiedTime { get; set; }
        public string originatingOfferingId { get; set; }
        public string bankConsentId { get; set; }
        public string authorizationMethod { get; set; }
        public int fiOutage { get; set; }
        public bool showCDR { get; set; }
        /// <summary>
        /// This is a List, while Accounts uses an array for the same element type, so shared
        /// handling needs a conversion.
        /// </summary>
        public System.Collections.Generic.List<Statusdetails> statusDetail { get; set; }
        public System.Collections.Generic.List<Accounts> accounts { get; set; }
    }

    /// <summary>
    /// Both ErrResponse and Accounts embed this type, so changing its fields affects both.
    /// </summary>
    public class Statusdetails
    {
        public string title { get; set; }
        public string actionButtonTitle { get; set; }
        public string detailMessage { get; set; }
        public string code { get; set; }
        public string secondaryActionButtonTitle { get; set; }
    }

    public class Accounts
    {
        public string accountId { get; set; }
        public string accountNumberMasked { get; set; }
        public string currencyCode { get; set; }
        public string nickName { get; set; }
        public string statusCode { get; set; }
        public string accountType { get; set; }
        public string[] participatingOfferingIds { get; set; }
        public bool isConnectedToOffering { get; set; }
        public string status { get; set; }
        public string accountCategory { get; set; }
        /// <summary>
        /// The balance is held as text, so any arithmetic must parse it first.
        /// </summary>
        public string currentBalance { get; set; }
        public Statusdetails[] statusDetail { get; set; }
    }
    class StatusResponse
    {
    }
}
