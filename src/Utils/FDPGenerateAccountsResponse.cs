namespace OLB_Center.WPF.Utils
{
    using System;
    using System.Collections.Generic;
    using ManagedCommon.Utils;

    /// <summary>
    /// It contains List of provider details
    /// </summary>
    public class AccountsResponse
    {
        #region public and protected properties
        /// <summary>
        /// Id to access cache - OMS_V2_*
        /// </summary>
        public string correlationId { get; set; }

        /// <summary>
        /// Specify whether the data was cached or fresh
        /// </summary>
        public string cacheStatus { get; set; }
        /// <summary>
        /// Connection Status
        /// </summary>
        public string connectionStatus { get; set; }
        /// <summary>
        /// Response details
        /// </summary>
        public Response response { get; set; }

        /// <summary>
        /// Segment Number
        /// </summary>
        public int segment { get; set; }

        /// <summary>
        /// Total number of segments
        /// </summary>
        public int totalSegments { get; set; }

        /// <summary>
        /// The record of the subscription user with whom user logged-in to FDP was connected with
        /// </summary>
        public object hashedPartnerUserId { get; set; }

        /// <summary>
        /// TRUE if these are the accounts already present in OLB
        /// </summary>
        public object isReuse { get; set; }

        /// <summary>
        /// Result Status of the service call
        /// </summary>
        public string status { get; set; }

        /// <summary>
        /// true if the response was mfa
        /// </summary>
        public bool isMfaResponse { get; set; }

        /// <summary>
        /// Refresh Experience
        /// </summary>
        public object refreshExperience { get; set; }

        /// <summary>
        /// Provider record of the financial institution user logged-in to FDP with (May not be the same provider as user trying Add Account)
        /// </summary>
        public string providerId { get; set; }

        /// <summary>
        /// Provider name as in FDP records
        /// </summary>
        public string providerName { get; set; }

        /// <summary>
        /// Datanet7 software on the core
        /// </summary>
        public string legacyId { get; set; }

        /// <summary>
        /// Credential of the subscription user ID connected with
        /// </summary>
        public List<Credentialsetid> credentialSetIds { get; set; }

        /// <summary>
        /// Account fetch was not 100% successful and errored out for few accounts
        /// </summary>
        public bool isPartialSuccess { get; set; }

        /// <summary>
        /// Widget Name
        /// </summary>
        public string widgetName { get; set; }
        #endregion
    }

    /// <summary>
    /// List of Providers response
    /// </summary>
    public class Response
    {
        /// <summary>
        /// This correlation id sits inside the response body and is separate from the outer
        /// AccountsResponse.correlationId. When the payload omits providers or responseParams, they
        /// stay null. Daterange uses non-nullable DateTime, so a missing date becomes
        /// DateTime.MinValue rather than null.
        /// </summary>
        public string omsCorrelationId { get; set; }
        ///<summary>
        ///List of provider dtails
        ///</summary>
        public List<Provider> providers { get; set; }

        /// <summary>
        /// Response Parameters
        /// </summary>
        public Responseparams responseParams { get; set; }
    }

    /// <summary>
    /// Response Parameter
    /// </summary>
    public class Responseparams
    {
        /// <summary>
        /// Billing date range
        /// </summary>
        public Daterange dateRange { get; set; }
    }

    /// <summary>
    /// Billing date range
    /// </summary>
    public class Daterange
    {
        /// <summary>
        /// Last Deemed cease service date
        /// </summary>
        public DateTime endDate { get; set; }

        /// <summary>
        /// Oldest account open date
        /// </summary>
        public DateTime startDate { get; set; }
    }

    /// <summary>
    /// Credential set
    /// </summary>
    public class Credentialset
    {
        /// <summary>
        /// Credential Set ID
        /// </summary>
        public string credentialSetId { get; set; }

        /// <summary>
        /// Subscription profile ID with whom the accounts are connected
        /// </summary>
        public string profileId { get; set; }

        /// <summary>
        /// Account profile type
        /// </summary>
        public string profileType { get; set; }

        /// <summary>
        /// Status
        /// </summary>
        public Statusdetail statusDetail { get; set; }

        /// <summary>
        /// Account type
        /// </summary>
        public string type { get; set; }
    }

    /// <summary>
    /// Status
    /// </summary>
    public class Statusdetail
    {
        /// <summary>
        /// Successfull code
        /// </summary>
        public string code { get; set; }
    }

    /// <summary>
    /// Credential set
    /// </summary>
    public class Credentialsetid
    {
        /// <summary>
        /// Credential Set ID
        /// </summary>
        public string credentialSetId { get; set; }

        /// <summary>
        /// Subscription profile ID with whom the accounts are connected
        /// </summary>
        public string profileId { get; set; }

        /// <summary>
        /// Account profile type
        /// </summary>
        public string profileType { get; set; }

        /// <summary>
        /// Status
        /// </summary>
        public Statusdetail1 statusDetail { get; set; }

        /// <summary>
        /// Account type
        /// </summary>
        public string type { get; set; }
    }

    /// <summary>
    /// Status
    /// </summary>
    public class Statusdetail1
    {
        /// <summary>
        /// Successfull code
        /// </summary>
        public string code { get; set; }
    }
}
