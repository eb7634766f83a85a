/*
 * Wraps a bank-feeds REST service and the desktop dialogs and widgets around it. Each public
 * service call builds a URL from the configured service base plus a path and hands it to
 * SendCommand. SendCommand fetches a bearer token, adds the shared headers, sends the request, and
 * stores the status code and response headers in instance fields. The caller then checks that
 * stored status and, on failure, logs the tid response header. The refresh and status widget
 * launchers, and the sign-in, admin and realm prechecks that gate transaction downloads, build on
 * the same helpers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Net;
using System.Runtime.InteropServices;
using System.IO;
using System.Windows.Forms;
using System.Security;
using ManagedCommon.Utils;
using OLB_Center.WPF.Model;
using OLBCustomerCentralClient;
using ManagedCommon.Utils.Tracing;
using OLBUICustomControlLibrary.WPF.ViewModel;
using OLB_Center.WPF.Model.OLBCenter;
using OLB_Center.WPF.Utils;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using OLB_Center.WPF.Model.OLBService;
using System.Reflection.Emit;
using OLB_Center.WPF.Model.QBNativeProxy;
using System.Globalization;
using System.Threading;
using System.Net.NetworkInformation;

using System.Security.Cryptography;
using System.Web;
using System.Web.Script.Serialization;
using System.ComponentModel.Design;

namespace OLB_Center.WPF.ViewModel.Signup
{
	/// <summary>
	/// An instance reads the realm id and the local IPv4 address when it is constructed. All of its
	/// calls share a single status field and a single header collection. The Fire methods send
	/// requests from their own threads, so those threads also overwrite these fields.
	/// </summary>
	public class BankFeedsServiceHelper
	{
        /// <summary>
        /// Native sign-in prompt. The Cdecl convention has to match the export. By default the
        /// string is marshalled as ANSI and each bool as a 4-byte Win32 BOOL. performIdxPreChecks
        /// passes fixed arguments and treats false as a refused or failed sign-in.
        /// </summary>
        [DllImport("FeaturesBridge.DLL", EntryPoint = "PromptUserToLogin", CallingConvention = CallingConvention.Cdecl)]
		public static extern bool PromptUserToLogin(bool bAcctnt, bool bShowSignUpLink, bool bReset, bool bPrefillPaymentsEmailId, string scrforOIISign);

        /// <summary>
        /// Native mode flag. GetTransactionsRequest uses it to decide whether its prechecks may
        /// show dialogs. LaunchRefreshWidget uses it to decide whether the account-missing message
        /// is shown.
        /// </summary>
        [DllImport("QBONLI32.DLL", EntryPoint = "IsBankFeedsExpressMode")]
        public static extern bool IsBankFeedsExpressMode();
        
		/// <summary>
		/// Filled once per instance and sent as the intuit_realmid header on every request.
		/// checkIfUserIsMMA passes it by ref, so that call can replace it for later requests.
		/// </summary>
		private string realmId = FeatureBridgeProxy.GetRealmId();
        private string bearerToken = string.Empty;
        /// <summary>
        /// Starts at the OK code, so NetworkCallStatus reports OK before any request has been sent.
        /// SendCommand overwrites it on every path that actually sends. It is left untouched when
        /// SendCommand returns early for an empty URL or an unsupported verb.
        /// </summary>
        private int networkCallStatus = (int)AcquireTransactionsRequestHelper.HttpStatusCode.OK;
        /// <summary>
        /// Resolved with a DNS lookup each time an instance is constructed, then sent unchanged as
        /// the originating-IP header on every request.
        /// </summary>
        private string localIP = GetLocalIPAddress();
        /// <summary>
        /// Stays null until SendCommand receives a response or an error response. After that it
        /// holds the headers of the most recent one, which the failure branches of the callers
        /// read.
        /// </summary>
        private WebHeaderCollection responseHdrCollection;
        /// <summary>
        /// Static, so the version is fetched once when the type is first used and is shared by
        /// every instance. It is sent as the qb-major header.
        /// </summary>
        private static string majorVer = new ProxyToQb().GetMajorVersion();

        /// <summary>
        /// Message of the exception raised in PopulateBearerToken when no OAuth2 header is
        /// available. OAuth2Error exposes the same text to other classes.
        /// </summary>
        private const string oAuth2Error = "Error\nNot signed in using Intuit ID";

        /// <summary>
        /// Status of the last request this instance sent, whether it was read from the response or
        /// set by SendCommand for a failure with no response.
        /// </summary>
        public int NetworkCallStatus
        {
            get { return networkCallStatus; }
        }

        /// <summary>
        /// Headers of the last response, including error responses; null until the first response
        /// arrives.
        /// </summary>
        public WebHeaderCollection ResponseHeaders
        {
            get { return responseHdrCollection; }
        }

        /// <summary>
        /// The "N" format gives 32 hex digits with no hyphens. SendCommand calls this once per
        /// request, so each outgoing request carries a fresh tid.
        /// </summary>
        private string GenerateIntuit_Tid()
        {
            return Guid.NewGuid().ToString("N");
        }

		public static string OAuth2Error
		{
			get { return oAuth2Error; }
		}

		/// <summary>
		/// Finds the signed-in user by loading IPPLogin.dll from the folder of the executing
		/// assembly. It reflects on QBIdentityManager, reads its Instance property and calls
		/// GetCurrentIAMUser on that object. The result feeds the user id passed to the OAuth2
		/// header lookup and to the session refresh.
		/// </summary>
		private string GetSignedInUserName()
		{
			string userId = string.Empty;
			try
			{
				string path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\IPPLogin.dll";
				Type qbIdentityManager = Assembly.LoadFile(path).GetType("SetUp.QIM.QBIdentityManager");
				object returnedValue = null;
				if (qbIdentityManager != null)
				{
					// Invokes the Instance getter through reflection to obtain the object on which
					// GetCurrentIAMUser is then called.
					object qbInstance = qbIdentityManager.GetProperty("Instance").GetMethod.Invoke(this, null);
					MethodInfo method = qbIdentityManager.GetMethod("GetCurrentIAMUser");
					if (method != null)
					{
						returnedValue = method.Invoke(qbInstance, null);
					}
				}
				// When the type or the method is not found, returnedValue is still null here. The
				// ToString call then throws, the catch logs the error, and the method returns the
				// empty string.
				userId = returnedValue.ToString();
			}
			catch (Exception e)
			{
				TraceMessage.Error("EWC::PAutManager::GetSignedInUSerName : " + e.Message);
			}
			return userId;
		}

		/// <summary>
		/// Called by SendCommand after PopulateBearerToken, so bearerToken already holds the
		/// current token. Every request, whatever its verb, gets the same JSON accept and content
		/// types plus the trace, locale, IP, realm and version headers.
		/// </summary>
		private void FormRequestHeaders(ref HttpWebRequest request)
		{
            request.Headers.Add("Authorization", bearerToken);
            request.Headers.Add("intuit_tid", GenerateIntuit_Tid());
            request.Accept = "application/json";
            request.ContentType = "application/json";
            // The country header comes from the thread culture. For example, culture "en-US"
            // yields country "US" and locale "en-US".
            request.Headers.Add("country", new RegionInfo(Thread.CurrentThread.CurrentCulture.Name).TwoLetterISORegionName);
            request.Headers.Add("locale", Thread.CurrentThread.CurrentCulture.ToString());
            request.Headers.Add("intuit_originatingip", localIP);
            request.Headers.Add("intuit_realmid", realmId);
            request.Headers.Add("qb-major", majorVer);
        }

		/// <summary>
		/// Asks the OAuth2 helper for a header set for the signed-in user and stores its
		/// Authorization value in bearerToken. Returns false when no header set comes back or when
		/// any step throws. In those cases bearerToken keeps whatever it held before, which is
		/// empty on a new instance.
		/// </summary>
		private bool PopulateBearerToken()
		{
			bool retValue = false;

			try
			{
                string userId = GetSignedInUserName();
                WebHeaderCollection webHeaderCollection = ROAHelper.Utils.IUSHelper.GetOAuth2Header(new ROAHelper.Model.IUSOptions(userId, false));
	            if (webHeaderCollection != null)
	            {
                    // Takes the first Authorization value exactly as the helper returned it, so
                    // that whole value is what FormRequestHeaders sends.
                    bearerToken = webHeaderCollection.GetValues("Authorization").ElementAt(0);
		            retValue = true;
	            }
	            else
	            {
		            CCExceptionHandling.CCExceptionBase oAuth2Exception = new CCExceptionHandling.CCExceptionBase(oAuth2Error);
					TraceMessage.Error("EWC::PAutManager::PopulateBearerToken: Bearer Token is null");
					// The exception is caught by the catch below, so the method logs and returns
					// false rather than propagating it.
					throw oAuth2Exception;
	            }
			}
			catch
			{
                TraceMessage.Error("EWC::CC Error: Native Exception");
			}
			return retValue;
		}
        private static string GetLocalIPAddress()
        {
            string ipAddr = string.Empty;
            var host = Dns.GetHostEntry(Dns.GetHostName());
            foreach (var ip in host.AddressList)
            {
                // The name "InterNetwork" is AddressFamily.InterNetwork, which is IPv4. IPv6
                // entries are skipped, and each later IPv4 address replaces the previous one.
                if (ip.AddressFamily.ToString() == "InterNetwork")
                {
                    ipAddr = ip.ToString();
                }
            }
            return ipAddr;
        }

        /// <summary>
        /// POSTs one account as JSON to /account. Returns the deserialized reply when the status is
        /// OK and the body is non-empty. Otherwise, including after an exception, it returns a
        /// default-constructed FDPResponseAccount.
        /// </summary>
        public FDPResponseAccount AddAccount(FDPAccount account)
        {
            FDPResponseAccount response = new FDPResponseAccount();
            string responseStr = string.Empty;
            Dictionary<string, string> responseHeaders = new Dictionary<string, string>();
            try
            {
                string serviceUrl = Utils.Utils.GetFDPServiceURL() + "/account";

                // Serialize the data
                string dataPayload = JsonConvert.SerializeObject(account);

                // Get the response
                responseStr = SendCommand(serviceUrl, dataPayload, "POST", 30, ref responseHeaders);
                // Both conditions are needed. A non-OK status can still carry an error body, and
                // an OK status with an empty body has nothing to deserialize.
                if (networkCallStatus == (int)AcquireTransactionsRequestHelper.HttpStatusCode.OK && !string.IsNullOrEmpty(responseStr))
                {
                    response = JsonConvert.DeserializeObject<FDPResponseAccount>(responseStr);
                }
                else
                {
                    // The failure is logged only when the last response carried a tid header, so
                    // the log line can be matched with the service-side trace.
                    if (this.responseHdrCollection["intuit_tid"] != null)
                    {
                        var intuit_tid = this.responseHdrCollection["intuit_tid"];
                        TraceMessage.Error("AddAccount failed for : intuit_tid=" + intuit_tid + "HTTP Statuscode=" + networkCallStatus.ToString());
                    }
                }
            }
            catch (Exception e)
            {
                TraceMessage.Error("Exception while calling AddAccount API: " + e.Message);
            }
            return response;
        }

        /// <summary>
        /// Same flow as AddAccount, but the whole list is serialized as one JSON array to
        /// /accounts. The reply is read as an array, and an empty list is returned on any failure.
        /// </summary>
        public List<FDPResponseAccount> AddAccounts(List<FDPAccount> accounts)
        {
            List<FDPResponseAccount> response = new List<FDPResponseAccount>();
            string responseStr = string.Empty;
            Dictionary<string, string> responseHeaders = new Dictionary<string, string>();
            try
            {
                string serviceUrl = Utils.Utils.GetFDPServiceURL() + "/accounts";
                // Serialize the data
                string dataPayload = JsonConvert.SerializeObject(accounts);

                responseStr = SendCommand(serviceUrl, dataPayload, "POST", 30, ref responseHeaders);
                // Get the response
                if (networkCallStatus == (int)AcquireTransactionsRequestHelper.HttpStatusCode.OK && !string.IsNullOrEmpty(responseStr))
                {
                    response = JsonConvert.DeserializeObject<List<FDPResponseAccount>>(responseStr);
                }
                else
                {
                    if (this.responseHdrCollection["intuit_tid"] != null)
                    {
                        var intuit_tid = this.responseHdrCollection["intuit_tid"];
                        TraceMessage.Error("AddAccounts failed for : intuit_tid=" + intuit_tid + "HTTP Statuscode=" + networkCallStatus.ToString());
                    }
                }
            }
            catch (Exception e)
            {
                TraceMessage.Error("Exception in Adding FDP Accounts to DB: " + e.Message);
            }
            return response;
        }

        /// <summary>
        /// GETs /fdpaccountidlist and returns its fdpAccountIdList array. The realm is identified
        /// by the realm header rather than by the URL. An empty list is returned on failure or on
        /// an exception.
        /// </summary>
        public List<string> GetFdpAccountIdsForARealm(string realmId)
        {
            List<string> response = new List<string>();
            string responseStr = string.Empty;
            Dictionary<string, string> responseHeaders = new Dictionary<string, string>();
            try
            {
                string serviceUrl = Utils.Utils.GetFDPServiceURL() + "/fdpaccountidlist";

                // Get the response
                responseStr = SendCommand(serviceUrl, "", "GET", 30, ref responseHeaders);
                if (networkCallStatus == (int)AcquireTransactionsRequestHelper.HttpStatusCode.OK && !string.IsNullOrEmpty(responseStr))
                {  
                    JObject json = JObject.Parse(responseStr);
                    response = json.GetValue("fdpAccountIdList").ToObject<List<string>>();
                }
                else
                {
                    if (this.responseHdrCollection["intuit_tid"] != null)
                    {
                        var intuit_tid = this.responseHdrCollection["intuit_tid"];
                        TraceMessage.Error("GetFdpAccountIdsForARealm failed for : intuit_tid=" + intuit_tid + "HTTP Statuscode=" + networkCallStatus.ToString());
                    }
                }
            }
            catch (Exception e)
            {
                TraceMessage.Error("Exception in GetFdpAccountIdsForARealm: " + e.Message);
            }
            return response;
        }

        /// <summary>
        /// GETs the id list for one chart-of-accounts record and returns only its first entry. For
        /// example, a reply of {"fdpAccountIdList":["a1","a2"]} yields "a1". An empty list, a
        /// failed call or a missing key (the parse throws and is caught) yields null.
        /// </summary>
        public string GetFdpAccountIdsForQbdtCoA(int recId)
        {
            string response = null;
            string responseStr = string.Empty;
            Dictionary<string, string> responseHeaders = new Dictionary<string, string>();
            try
            {
                string serviceUrl = Utils.Utils.GetFDPServiceURL() + "/fdpaccountid/" + recId.ToString();

                // Get the response
                responseStr = SendCommand(serviceUrl, "", "GET", 30, ref responseHeaders);
                if (networkCallStatus == (int)AcquireTransactionsRequestHelper.HttpStatusCode.OK && !string.IsNullOrEmpty(responseStr))
                {
                    JObject json = JObject.Parse(responseStr);
                    var fdpAccountIdList = json.GetValue("fdpAccountIdList").ToObject<List<string>>();
                    // return expects only accountId, hence sending back only first element!
                    if (fdpAccountIdList.Count > 0)
                    {
                        response = fdpAccountIdList[0];
                    }
                }
                else 
                {
                    if (this.responseHdrCollection["intuit_tid"] != null)
                    {
                        var intuit_tid = this.responseHdrCollection["intuit_tid"];
                        TraceMessage.Error("GetFdpAccountIdsForQbdtCoA failed for : intuit_tid=" + intuit_tid + "HTTP Statuscode=" + networkCallStatus.ToString());
                    }
                }
            }
            catch (Exception e)
            {
                TraceMessage.Error("Exception in GetFdpAccountIdsForQbdtCoA: " + e.Message);
            }
            return response;
        }

        /// <summary>
        /// GETs /account/{recId} and deserializes it into accountResponse. Returns true only for an
        /// OK status with a body. code and response are filled whenever the request was made, so
        /// callers can inspect error replies. LaunchRefreshWidget does this with the not-found
        /// body.
        /// </summary>
        public bool GetAccountForQbdtCoA(int recId, ref GetAccountResponse accountResponse, ref int code, ref string response)
        {
            bool retval = false;
            string responseStr = string.Empty;
            Dictionary<string, string> responseHeaders = new Dictionary<string, string>();
            try
            {
                string serviceUrl = Utils.Utils.GetFDPServiceURL() + "/account/" + recId.ToString();

                responseStr = SendCommand(serviceUrl, "", "GET", 30, ref responseHeaders);
                // Copied before the success check so that error statuses and error bodies reach
                // the caller as well.
                code = networkCallStatus;
                response = responseStr;
                if (networkCallStatus == (int)AcquireTransactionsRequestHelper.HttpStatusCode.OK && !string.IsNullOrEmpty(responseStr))
                {
                    accountResponse = JsonConvert.DeserializeObject<GetAccountResponse>(responseStr);
                    retval = true;
                }
                else
                {
                    if (this.responseHdrCollection["intuit_tid"] != null)
                    {
                        var intuit_tid = this.responseHdrCollection["intuit_tid"];
                        TraceMessage.Error("GetAccountForQbdtCoA failed for : intuit_tid=" + intuit_tid + "HTTP Statuscode=" + networkCallStatus.ToString());
                    }
                }
            }
            catch (Exception e)
            {
                TraceMessage.Error("Exception in GetAccountForQbdtCoA: " + e.Message);
            }
            return retval;
        }

        /// <summary>
        /// Same request as the ref overload, but it returns the raw body whatever the status. An
        /// error body is therefore returned as text, and only an exception leaves it empty.
        /// </summary>
        public string GetAccountForQbdtCoA(int recId)
        {
            string responseStr = string.Empty;
            Dictionary<string, string> responseHeaders = new Dictionary<string, string>();
            try
            {
                string serviceUrl = Utils.Utils.GetFDPServiceURL() + "/account/" + recId.ToString();

                // Get the response
                responseStr = SendCommand(serviceUrl, "", "GET", 30, ref responseHeaders);
                if (networkCallStatus != (int)AcquireTransactionsRequestHelper.HttpStatusCode.OK)
                {
                    if (this.responseHdrCollection["intuit_tid"] != null)
                    {
                        var intuit_tid = this.responseHdrCollection["intuit_tid"];
                        TraceMessage.Error("GetAccountForQbdtCoA failed for : intuit_tid" + intuit_tid);
                    }
                }
            }
            catch (Exception e)
            {
                TraceMessage.Error("Exception in GetAccountForQbdtCoA: " + e.Message);
            }
            return responseStr;
        }

        /// <summary>
        /// GETs the unmatched-transaction count for a record. Returns numberOfUnMatchedTransactions
        /// and also hands back the full reply through txnCountResponse. On failure it returns 0 and
        /// leaves txnCountResponse as the caller passed it.
        /// </summary>
        public int GetUnmacthedTransactionCount(int recId, ref TransactionCountResponse txnCountResponse)
        {
            int count = 0;
            string responseStr = string.Empty;
            Dictionary<string, string> responseHeaders = new Dictionary<string, string>();
            try
            {
                string serviceUrl = Utils.Utils.GetFDPServiceURL() + "/transactions/count/" + recId.ToString();

                responseStr = SendCommand(serviceUrl, "", "GET", 30, ref responseHeaders);
                if (networkCallStatus == (int) AcquireTransactionsRequestHelper.HttpStatusCode.OK &&
                    !string.IsNullOrEmpty(responseStr))
                {
                    txnCountResponse = JsonConvert.DeserializeObject<TransactionCountResponse>(responseStr);
                    count = txnCountResponse.numberOfUnMatchedTransactions;
                }
                else
                {
                    if (this.responseHdrCollection["intuit_tid"] != null)
                    {
                        var intuit_tid = this.responseHdrCollection["intuit_tid"];
                        TraceMessage.Error("GetUnmacthedTransactionCount failed for : intuit_tid=" + intuit_tid +
                                           "HTTP Statuscode=" + networkCallStatus.ToString());
                    }
                }
            }
            catch (Exception e)
            {
                TraceMessage.Error("Exception in GetUnmacthedTransactionCount: " + e.Message);
            }
            return count;
        }
        
		/// <summary>
		/// Sends a DELETE for one record with deleteAll=y. Success is judged only by the status;
		/// the body is not read.
		/// </summary>
		public bool DeleteCOAAndTransactiobsFromOnlineDB(int recId)
		{
			bool deleteStatus = false;
            Dictionary<string, string> responseHeaders = new Dictionary<string, string>();
            try
            {
                // For example, recId 42 produces "<base>/account/42?deleteAll=y".
                string serviceUrl = Utils.Utils.GetFDPServiceURL() + "/account/" + recId.ToString() + "?deleteAll=y";

                SendCommand(serviceUrl, "", "DELETE", 30, ref responseHeaders);

                if (networkCallStatus == (int) AcquireTransactionsRequestHelper.HttpStatusCode.OK)
                {
                    deleteStatus = true;
                }
                else
                {
                    if (this.responseHdrCollection["intuit_tid"] != null)
                    {
                        var intuit_tid = this.responseHdrCollection["intuit_tid"];
                        TraceMessage.Error("DeleteCoA failed for : intuit_tid=" + intuit_tid + "HTTP Statuscode=" + networkCallStatus.ToString());
                    }
                }
            }
            catch (Exception e)
            {
                TraceMessage.Error("Exception in DeleteCoA: " + e.Message);
            }
			return deleteStatus;
		}

	    /// <summary>
	    /// Runs the sign-in prechecks, then GETs /transactions/{recId} and returns the raw body.
	    /// The result is "[]" when the prechecks fail, and the error body or an empty string when
	    /// the request fails.
	    /// </summary>
	    public string GetTransactionsRequest(int recId, ulong bankID)
	    {
            string responseStr = string.Empty;
            Dictionary<string, string> responseHeaders = new Dictionary<string, string>();
            try
            {
                bool bPrechecksPassed = false;
                // In express mode the prechecks run unsuppressed and may show their own dialogs.
                // Otherwise they run suppressed and fail silently.
                if(IsBankFeedsExpressMode())
                {
                    bPrechecksPassed = performIdxPreChecks(false, false);
                }
                else
                {
                    bPrechecksPassed = performIdxPreChecks(true, false);
                }
                
                if (!bPrechecksPassed)
                {
                    // Returns an empty JSON array, so callers that parse the result see no
                    // transactions instead of an empty string.
                    responseStr = "[]";
                    return responseStr;
                }

                string serviceUrl = Utils.Utils.GetFDPServiceURL() + "/transactions/" + recId.ToString();
                responseStr = SendCommand(serviceUrl, "", "GET", 30, ref responseHeaders);

                if (networkCallStatus != (int)AcquireTransactionsRequestHelper.HttpStatusCode.OK)
                {
                    if(this.responseHdrCollection["intuit_tid"] != null)
                    {
                        // A 404 whose body contains "Account does not exist" gets a message box
                        // telling the user to set up bank feeds again. This happens only inside
                        // the tid-header check, so a reply without that header shows no dialog.
                        if (networkCallStatus == (int)AcquireTransactionsRequestHelper.HttpStatusCode.NOT_FOUND &&
                            responseStr.Contains("Account does not exist"))
                        {
                            // Launch dialog to inform about the change
                            string msgBox = "There’s been a change to the Intuit Account associated with this company file.\nTo download your transactions, you need to set up bank feeds again.";
                            string caption = "Intuit account";
                            System.Windows.Forms.MessageBox.Show(msgBox, caption, System.Windows.Forms.MessageBoxButtons.OK);
                        }

                        var intuit_tid = this.responseHdrCollection["intuit_tid"];
                        TraceMessage.Error("SendGetTransactionRequest failed for : intuit_tid" + intuit_tid);
                    }
                }
            }
            catch (Exception e)
            {
                TraceMessage.Error("Exception while calling SendGetTransactionRequest API: " + e.Message);
            }
            return responseStr;
        }

        /// <summary>
        /// Starts a new thread that GETs /acquiretransactions and ignores the reply. It returns at
        /// once. The thread is a foreground thread by default, and its SendCommand overwrites this
        /// instance's status and header fields.
        /// </summary>
        public void FireAcquireTransactionsRequest()
        {
            new Thread(() => {
                Dictionary<string, string> responseHeaders = new Dictionary<string, string>();
                try
                {
                    string serviceUrl = Utils.Utils.GetFDPServiceURL() + "/acquiretransactions";
                    SendCommand(serviceUrl, "", "GET", 30, ref responseHeaders);
                }
                catch (Exception e)
                {
                    TraceMessage.Error("Exception while calling FireAcquireTransactionsRequest API: " + e.Message);
                }
                // Runs after the request whether it succeeded or threw, so the native side always
                // sees a completed flag once the thread finishes.
                ProxyQBOLB nativeOlbDataObj = new ProxyQBOLB();
                nativeOlbDataObj.SetAcquireTransactionCompletedStatus(true);
            }).Start();
        }

        /// <summary>
        /// Synchronous, per-record form of the transaction acquisition call. The reply and status
        /// are left in the instance fields and are not checked here.
        /// </summary>
        public void AcquireTransactionsRequest(int recId)
        {
            Dictionary<string, string> responseHeaders = new Dictionary<string, string>();
            try
            {
                string serviceUrl = Utils.Utils.GetFDPServiceURL() + "/acquiretransactions/" + recId.ToString();
                SendCommand(serviceUrl, "", "GET", 30, ref responseHeaders);
            }
            catch (Exception e)
            {
                TraceMessage.Error("Exception while calling FireAcquireTransactionsRequest API: " + e.Message);
            }
        }

        /// <summary>
        /// POSTs the caller's payload to /refreshaccounts synchronously. The reply is not examined.
        /// </summary>
        public void AcquireAccountsRequest(string accountsPayload)
        {
            Dictionary<string, string> responseHeaders = new Dictionary<string, string>();
            try
            {
                string serviceUrl = Utils.Utils.GetFDPServiceURL() + "/refreshaccounts";
                SendCommand(serviceUrl, accountsPayload, "POST", 30, ref responseHeaders);
   
            }
            catch (Exception e)
            {
                TraceMessage.Error("Exception while calling AcquireAccountsRequest API: " + e.Message);
            }
        }
        
        /// <summary>
        /// Sends a GET with no body to the same /refreshaccounts path on a new thread. Unlike
        /// FireAcquireTransactionsRequest, it sets no completion flag afterwards.
        /// </summary>
        public void FireAcquireAccountsRequest()
        {
            new Thread(() => {
                Dictionary<string, string> responseHeaders = new Dictionary<string, string>();
                try
                {
                    string serviceUrl = Utils.Utils.GetFDPServiceURL() + "/refreshaccounts";
                    SendCommand(serviceUrl, "", "GET", 30, ref responseHeaders);
                }
                catch (Exception e)
                {
                    TraceMessage.Error("Exception while calling FireAcquireAccountsRequest API: " + e.Message);
                }
            }).Start();
        }

        /// <summary>
        /// GETs /accounts and returns the raw body, which may be an error body when the status is
        /// not OK.
        /// </summary>
        public string GetAllAccountsForRealm()
        {
            string responseStr = string.Empty;
            Dictionary<string, string> responseHeaders = new Dictionary<string, string>();
            try
            {
                string serviceUrl = Utils.Utils.GetFDPServiceURL() + "/accounts";

                // Get the response
                responseStr = SendCommand(serviceUrl, "", "GET", 30, ref responseHeaders);
                if (networkCallStatus != (int)AcquireTransactionsRequestHelper.HttpStatusCode.OK)
                {
                    if (this.responseHdrCollection["intuit_tid"] != null)
                    {
                        var intuit_tid = this.responseHdrCollection["intuit_tid"];
                        TraceMessage.Error("GetAllAccountsForRealm failed for : intuit_tid" + intuit_tid);
                    }
                }
            }
            catch (Exception e)
            {
                TraceMessage.Error("Exception while calling GetAllAccountsForRealm API: " + e.Message);
            }
            return responseStr;
        }

        /// <summary>
        /// PUTs the caller's JSON payload to /transactions and returns whatever body comes back. A
        /// non-OK status is only logged.
        /// </summary>
        public string SetFdpTransactionStatus(string fdpTransactionPayload)
        {
            string responseStr = string.Empty;
            Dictionary<string, string> responseHeaders = new Dictionary<string, string>();
            try
            {
                string serviceUrl = Utils.Utils.GetFDPServiceURL() + "/transactions";
                responseStr = SendCommand(serviceUrl, fdpTransactionPayload, "PUT", 30, ref responseHeaders);
                if (networkCallStatus != (int)AcquireTransactionsRequestHelper.HttpStatusCode.OK)
                {
                    if (this.responseHdrCollection["intuit_tid"] != null)
                    {
                        var intuit_tid = this.responseHdrCollection["intuit_tid"];
                        TraceMessage.Error("SendGetTransactionRequest failed for : intuit_tid" + intuit_tid);
                    }
                }
            }
            catch (Exception e)
            {
                TraceMessage.Error("Exception while calling SetFdpTransactionStatus API: " + e.Message);
            }
            return responseStr;
        }

        /// <summary>
        /// GETs one account by its service id. It fills accountResponse and returns true only for
        /// an OK status with a body. An OK reply with an empty body returns false without logging.
        /// </summary>
        public bool GetIDXAccount(string fdpAccountID, ref IDXAccount accountResponse)
        {
            bool retval = false;
            string responseStr = string.Empty;
            Dictionary<string, string> responseHeaders = new Dictionary<string, string>();
            try
            {
                // The id is appended to the path exactly as given, with no URL escaping.
                string serviceUrl = Utils.Utils.GetFDPServiceURL() + "/account/fdpAccoundID/" + fdpAccountID;

                responseStr = SendCommand(serviceUrl, "", "GET", 30, ref responseHeaders);
                if (networkCallStatus == (int)AcquireTransactionsRequestHelper.HttpStatusCode.OK && !string.IsNullOrEmpty(responseStr))
                {
                    accountResponse = JsonConvert.DeserializeObject<IDXAccount>(responseStr);
                    retval = true;
                }
                else
                {
                    if (networkCallStatus != (int)AcquireTransactionsRequestHelper.HttpStatusCode.OK && this.responseHdrCollection["intuit_tid"] != null)
                    {
                        var intuit_tid = this.responseHdrCollection["intuit_tid"];
                        TraceMessage.Error("GetIDXAccountDetails failed for : intuit_tid=" + intuit_tid + "HTTP Statuscode=" + networkCallStatus.ToString());
                    }
                }
            }
            catch (Exception e)
            {
                TraceMessage.Error("Exception in GetIDXAccountDetails: " + e.Message);
            }
            return retval;
        }
        
        /// <summary>
        /// Disables an account through a GET to /account/{id}/disable. The status text is returned
        /// through status, and true is returned only for an OK reply with a body.
        /// </summary>
        public bool UnlinkIDXAccount(string fdpAccountID, ref string status)
        {
            bool retval = false;
            string responseStr = string.Empty;
            Dictionary<string, string> responseHeaders = new Dictionary<string, string>();
            try
            {
                string serviceUrl = Utils.Utils.GetFDPServiceURL() + "/account/" + fdpAccountID + "/disable";

                // Get the response
                responseStr = SendCommand(serviceUrl, "", "GET", 30, ref responseHeaders);
                if (networkCallStatus == (int)AcquireTransactionsRequestHelper.HttpStatusCode.OK && !string.IsNullOrEmpty(responseStr))
                {
                    // The body must be a JSON string literal. For example, a body of "\"done\""
                    // (with the quotes) gives status done; a bare word makes the deserializer
                    // throw, and the catch returns false.
                    status = JsonConvert.DeserializeObject<string>(responseStr);
                    retval = true;
                }
                else
                {
                    if (networkCallStatus != (int)AcquireTransactionsRequestHelper.HttpStatusCode.OK && this.responseHdrCollection["intuit_tid"] != null)
                    {
                        var intuit_tid = this.responseHdrCollection["intuit_tid"];
                        TraceMessage.Error("DeleteIDXAccount failed for : intuit_tid=" + intuit_tid + "HTTP Statuscode=" + networkCallStatus.ToString());
                    }
                }
            }
            catch (Exception e)
            {
                TraceMessage.Error("Exception in DeleteIDXAccount: " + e.Message);
            }
            return retval;
        }

        /// <summary>
        /// Single transport for every service call. It returns the response body, or the error body
        /// for HTTP error statuses. It also sets networkCallStatus and responseHdrCollection, and
        /// copies the headers into responseHeaders. Callers read the instance fields right after it
        /// returns.
        /// </summary>
        public string SendCommand(string webUrl, string payload, string verb, int timeoutSeconds, ref Dictionary<string, string> responseHeaders)
        {
            string strResponse = string.Empty;

            if(string.IsNullOrEmpty(webUrl))
            {
                return strResponse;
            }

            // This check is case-sensitive, so "post" returns an empty string without sending
            // anything and leaves the previous status in place.
            if(!(string.Equals("POST", verb)
                || string.Equals("GET", verb) || string.Equals("DELETE", verb) || string.Equals("PUT", verb)))
            {
                return strResponse;
            }
            try
            {
                // Prepare HTTP web request for the URL
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(webUrl);
                // Both limits are in milliseconds, so the 30 used by every caller becomes 30000.
                request.Timeout = timeoutSeconds * 1000;
                request.ReadWriteTimeout = timeoutSeconds * 1000;

                // A token is fetched for every request, and its result is not checked. If the
                // lookup fails, the request still goes out with whatever bearerToken already held.
                PopulateBearerToken();
                FormRequestHeaders(ref request);

                // Only POST and PUT write a body, and DELETE sets its method below. GET sets
                // nothing because HttpWebRequest uses GET by default.
                if (string.Equals("POST", verb, StringComparison.CurrentCultureIgnoreCase) || string.Equals("PUT", verb, StringComparison.CurrentCultureIgnoreCase))
                {
                    request.Method = verb;

                    // Get a byte value for the POST parameters
                    byte[] encodedData = Encoding.UTF8.GetBytes(payload);

                    // Update headers
                    request.ContentLength = encodedData.Length;

                    // Open request stream and set it into request instance
                    using (Stream requestStream = request.GetRequestStream())
                    {
                        requestStream.Write(encodedData, 0, encodedData.Length);
                    }
                }
                if (string.Equals("DELETE", verb, StringComparison.CurrentCultureIgnoreCase))
                {
                    request.Method = "DELETE";
                }
                // The caller's dictionary is replaced with a new one here. Headers from an earlier
                // call are therefore not carried over once the request reaches this point.
                responseHeaders = new Dictionary<string, string>();

                // Prepare the web page we will be asking for
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                {
                    // Reached only for success statuses. HttpWebRequest raises a WebException for
                    // error statuses, and that exception is handled in the catch below.
                    networkCallStatus = (int)response.StatusCode;
                    responseHdrCollection = response.Headers;
                    foreach (var key in responseHdrCollection.AllKeys)
                    {
                        responseHeaders.Add(key, responseHdrCollection.Get(key));
                    }
                    // Use StreamReader to get the response strings
                    using (Stream responseStream = response.GetResponseStream())
                    {
                        using (StreamReader responseReader = new StreamReader(responseStream))
                        {
                            strResponse = responseReader.ReadToEnd();
                        }
                    }
                }
            }
            catch(WebException webEx)
            {
                // for responses which are send error responses from server, during webResponse.getResponse() Exception is raised.
                // Hence to print response body and response headers for such requests, verify webEx.Response
                if (webEx.Response != null)
                {
                    // Error statuses arrive here with their response attached. The status, headers
                    // and body are read from it, so callers see the real code, such as 404, and
                    // the error text.
                    var webResponse = (HttpWebResponse)webEx.Response;
                    networkCallStatus = (int)webResponse.StatusCode;

                    responseHdrCollection = webResponse.Headers;
                    foreach (var key in responseHdrCollection.AllKeys)
                    {
                        responseHeaders.Add(key, responseHdrCollection.Get(key));
                    }
                    using (var responseStream = webEx.Response.GetResponseStream())
                    {
                        strResponse = new StreamReader(responseStream, Encoding.GetEncoding("utf-8")).ReadToEnd();
                    }
                }
                else
                {
                    // If response is null, it means client is not connected to network hence, do not attempt to open response stream!
                    networkCallStatus = (int)AcquireTransactionsRequestHelper.HttpStatusCode.ServiceUnavailable;
                }
            }
            catch(Exception e)
            {
                // Any other failure is reported as the helper's InternalServerError code with an
                // empty body.
                strResponse = string.Empty;
                networkCallStatus = (int)AcquireTransactionsRequestHelper.HttpStatusCode.InternalServerError;
            }

            // Return strResponse
            return strResponse;
        }

        /// <summary>
        /// Opens the refresh-connection widget for an account. It goes straight to an external
        /// browser when the bank allows it, the caller allows it, and the account already has a
        /// recorded credential error. Otherwise it opens the embedded plugin. When external launch
        /// is allowed, it then reads the plugin's reply and reopens the widget externally if that
        /// reply reports a matching error code.
        /// </summary>
        public void LaunchRefreshWidgetEx(string bid, string fdpAccountIdList, string startDate, string accountNumber,
                                          string bankName = "", string credentialSet = "", string providerId = "",
                                          bool canLaunchExternalBrowser = true)
        {
            string launchUrl = string.Empty;
            CCConfigurationManager ccConfigMgr = new CCConfigurationManager(bid);
            bool canLaunchExtInBrowserForBID = ccConfigMgr.canLaunchExternalBrowserForBID();
            bool bShouldLaunchInExtBrowser = false;
            bool bLaunchInExternalBrowser = false;
            string ewcDiscoWarningKbLink = ccConfigMgr.GetEWCDiscoWarningKBLinkForBID();
            bool SupportEmbeddedBrowser = true;

            // External launch needs both the per-bank setting and the caller's flag. The embedded
            // URL then advertises that no embedded browser is supported.
            bLaunchInExternalBrowser = canLaunchExtInBrowserForBID ? canLaunchExternalBrowser : false;
            // If the feature is turned on, we should launch in external browser.
            if (bLaunchInExternalBrowser)
                SupportEmbeddedBrowser = false;

            string errorCode = string.Empty;
            if (OLBCenterAgent.Instance.isErrorPresent.ContainsKey(accountNumber))
            {
                errorCode = OLBCenterAgent.Instance.isErrorPresent[accountNumber];
                // BankFeeds credetial error codes.
                List<string> lstCredentialErrorCodes = ("103,108,109,185,187,350,351,352,378").Split(',').ToList<string>();
                if (lstCredentialErrorCodes.Contains(errorCode))
                {
                    bShouldLaunchInExtBrowser = true;
                }
            }
            // If launch in External Browser is true and error code occured is a credential error, launch in external browser.
            if (bLaunchInExternalBrowser && bShouldLaunchInExtBrowser)
            {
                // Direct external path. It requires a recorded credential error and both
                // permissions, and the embedded plugin is not opened at all.
                TraceMessage.Info("IDX::LaunchRefreshWidgetEx:launching Refresh Widget in External Browser since credential error code = " + errorCode);
                LaunchRefreshWidgetInExternalBrowser(fdpAccountIdList, startDate, accountNumber, SupportEmbeddedBrowser,
                                                     bankName, ewcDiscoWarningKbLink, credentialSet, providerId);
            }
            // else launch in Embedded Browser
            else
            {
                // Builds the embedded URL in this order: providerId, accountIds, the optional
                // composable flags, credentialSetIds, startDate, then supportEmbeddedBrowser. An
                // empty providerId still yields "?providerId=".
                launchUrl = CCConfigurationManager.GetFDPRefreshConnectionUrl();
                string addQueryParams = "?providerId=" + providerId;
                launchUrl += addQueryParams;
                // The id list goes into the URL as given. The external builder Base64-encodes it
                // instead.
                addQueryParams = "&accountIds=" + fdpAccountIdList;
                launchUrl += addQueryParams;

                if (CCConfigurationManager.IsIDXComposableAPIsEnabled())
                {
                    launchUrl += "&bIDXComposableAPIs=true&launchContext=QBDT_BnkFeedHlp_Web";

                    var dbgTxt = "IDXComposableAPIs - Bankfeeds svc helper - RefreshConnection request. FI: " + bankName;
                    TraceMessage.Info(dbgTxt);
                    Helper.TrackingToSplunkAndDataLake(dbgTxt);
                }

                if (!String.IsNullOrEmpty(credentialSet))
                {
                    addQueryParams = "&credentialSetIds=" + credentialSet;
                    launchUrl += addQueryParams;
                }
                if (!String.IsNullOrEmpty(startDate))
                {
                    addQueryParams = "&startDate=" + startDate;
                    launchUrl += addQueryParams;
                }

                // Lower-cased, so the plugin receives "true" or "false". The external builder
                // sends "True" or "False".
                addQueryParams = "&supportEmbeddedBrowser=" + SupportEmbeddedBrowser.ToString().ToLower();
                launchUrl += addQueryParams;

                ProxyToQb proxyObj = new ProxyToQb();
                Dictionary<string, string> urlDic = new Dictionary<string, string>();
                // The finished URL is URL-encoded and wrapped in JSON as {"URL": encoded} to form
                // the plugin context of the launch command.
                string encodedlaunchUrl = HttpUtility.UrlEncode(launchUrl);
                urlDic.Add("URL", encodedlaunchUrl);
                string strJsonPlugin = JsonConvert.SerializeObject(urlDic);
                string sWidgetLaunchCmd = "qbw:launch_appshell_plugin?pluginid=RefreshConnection&plugincontext=" + strJsonPlugin;
                proxyObj.ProcessQBCommand(sWidgetLaunchCmd);
                string widgetResponse;
                // If the Dual mode is ON, Launch External Browser.
                if (canLaunchExtInBrowserForBID)
                {
                    // This fallback runs only when both permissions hold. In this else branch that
                    // means no stored credential error was found, so the plugin's own reply
                    // decides whether to switch to the external browser.
                    if (canLaunchExternalBrowser)
                    {
                        // The plugin's reply is parsed in one of two formats, depending on whether
                        // the composable APIs are enabled.
                        widgetResponse = BankFeedsWidgetResponseManager.GetInstance.GetWidgetConnectionResponse();
                        if (CCConfigurationManager.IsIDXComposableAPIsEnabled())
                        {
                            try
                            {
                                TraceMessage.Info("IDXComposableAPIs - Bankfeeds svc helper - RefreshConnection");
                                var responseIDXV3 = JsonConvert.DeserializeObject<IDXV3_ComposableAPI_Response>(widgetResponse);
                                // A null or missing status is not "SUCCESS" after ToUpper, so it
                                // also counts as an error response.
                                if (responseIDXV3 != null)
                                {
                                    // if response is not SUCCESS, then launch in external browser
                                    if (responseIDXV3.status?.ToUpper() != "SUCCESS")
                                    {
                                        TraceMessage.Info("IDXComposableAPIs - Bankfeeds svc helper - RefreshConnection - Error response.");
                                        Helper.TrackingToSplunkAndDataLake("IDXComposableAPIs - Bankfeeds svc helper - RefreshConnection - Error response. FI: " + bankName);
                                        var errorResponse = JsonConvert.DeserializeObject<RefreshErrorIDX3>(widgetResponse);
                                        var code = errorResponse?.Code;
                                        // The code is lower-cased before it is compared with the
                                        // IDX 3.0 list. An empty or missing code leaves the
                                        // embedded widget as it is.
                                        if (!string.IsNullOrEmpty(code) && Utils.Utils.IDX_3_0_ErrorCodeList.Contains(code.ToLower()))
                                        {
                                            var dbgTxt = "IDXComposableAPIs - LaunchRefreshWidgetEx:Plugin sent error response: " + errorResponse?.Code +
                                                            " message: " + errorResponse?.Message;
                                            TraceMessage.Info(dbgTxt);
                                            SupportEmbeddedBrowser = false;
                                            Helper.TrackingToSplunkAndDataLake(dbgTxt);
                                            LaunchRefreshWidgetInExternalBrowser(fdpAccountIdList, startDate, accountNumber, SupportEmbeddedBrowser,
                                                                                 bankName, ewcDiscoWarningKbLink, credentialSet, providerId);
                                        }
                                    }
                                }
                            }
                            catch (Exception e)
                            {
                                TraceMessage.Error("IDXComposableAPIs - Exception in LaunchRefreshWidgetEx. " + e.ToString());
                            }
                        }
                        else
                        {
                            // Older format. The comparison with "SUCCESS" is case-sensitive here,
                            // and a null parse result skips the fallback.
                            RefreshSuccess acctInfo = JsonConvert.DeserializeObject<RefreshSuccess>(widgetResponse);
                            //if the acctInfo is successful(Not null) and the status is SUCCESS then no need to launch in External browser
                            //if its error and if error code is a credential error then launch in external browser
                            if (acctInfo != null && acctInfo.connectionStatus != "SUCCESS")
                            {
                                RefreshError error = JsonConvert.DeserializeObject<RefreshError>(widgetResponse);
                                // A reply without detail has no error code, and stays embedded.
                                string detailErrorCode = error?.detail?.code;
                                if (!string.IsNullOrEmpty(detailErrorCode))
                                {
                                    // The prefix is stripped so that the codes match the
                                    // credential list. For example, "FDP-103" becomes "103", which
                                    // is in the list and triggers the external launch.
                                    detailErrorCode = detailErrorCode.Replace("FDP-", "");
                                    // BankFeeds credetial error codes.
                                    List <string> lstCredentialErrorCodes = ("103,108,109,185,187,350,351,352,378").Split(',').ToList<string>();
                                    if (lstCredentialErrorCodes.Contains(detailErrorCode))
                                    {
                                        TraceMessage.Info("IDX::LaunchRefreshWidgetEx:Plugin send error response  " + error?.detail.code);
                                        SupportEmbeddedBrowser = false;
                                        LaunchRefreshWidgetInExternalBrowser(fdpAccountIdList, startDate, accountNumber, SupportEmbeddedBrowser, bankName,
                                                                             ewcDiscoWarningKbLink, credentialSet, providerId);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds the refresh-connection URL for the external browser and hands it to the shared
        /// launcher together with the bank name and the help-article link. The account id list is
        /// Base64-encoded, and the composable flags follow startDate rather than preceding it.
        /// </summary>
        public void LaunchRefreshWidgetInExternalBrowser(string fdpAccountIdList, string startDate, string accountNumber, bool SupportEmbeddedBrowser, 
                                                         string bankName, string kbLink, string credentialSet = "", string providerId = "")
        {
            string launchUrl = CCConfigurationManager.GetFDPRefreshConnectionUrl();
            string addQueryParams = "?providerId=" + providerId;
            launchUrl += addQueryParams;

            // UTF-8 then Base64. For example, "abc" becomes "YWJj".
            fdpAccountIdList = System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(fdpAccountIdList));
            addQueryParams = "&accountIds=" + fdpAccountIdList;
            launchUrl += addQueryParams;
                       
            if (!String.IsNullOrEmpty(credentialSet))
            {
                addQueryParams = "&credentialSetIds=" + credentialSet;
                launchUrl += addQueryParams;
            }
            if (!String.IsNullOrEmpty(startDate))
            {
                addQueryParams = "&startDate=" + startDate;
                launchUrl += addQueryParams;
            }

            if (CCConfigurationManager.IsIDXComposableAPIsEnabled())
            {
                launchUrl += "&bIDXComposableAPIs=true&launchContext=QBDT_BnkFeedHlpExt_Web";

                Helper.TrackingToSplunkAndDataLake("IDXComposableAPIs - Bankfeeds svc helper Ext - RefreshConnection request");
            }

            // Uses bool.ToString, so the value is "True" or "False" with a capital letter.
            addQueryParams = "&supportEmbeddedBrowser=" + SupportEmbeddedBrowser.ToString();
            launchUrl += addQueryParams;

            OLB_Center.WPF.Utils.Utils.LaunchFdpWidgetInExternalBrowser(launchUrl, bankName, 1, kbLink);
        }

        /// <summary>
        /// Looks up the record's account on the service, then opens the refresh widget with its
        /// service id, last transaction date, masked account number and bank name. The masked
        /// number is the key used to find stored credential errors. providerId and credentialSet
        /// are left empty.
        /// </summary>
        public void LaunchRefreshWidget(int recId, string bid)
        {
            string fdpAccountId = string.Empty;
            string refreshStartDate = string.Empty;
            GetAccountResponse accountResponse = new GetAccountResponse();
            // Starts as NOT_FOUND, but GetAccountForQbdtCoA overwrites it once the request is
            // sent. If that call throws first, response stays empty, so the Contains check below
            // fails and no message appears.
            int code = (int)AcquireTransactionsRequestHelper.HttpStatusCode.NOT_FOUND;
            string response = string.Empty;
            BankFeedsWidgetResponseManager.GetInstance.ClearRefreshWidgetResponse();
            bool isSuccess = GetAccountForQbdtCoA(recId, ref accountResponse, ref code, ref response);
            // The account-missing message is shown only in express mode. The method then returns
            // at the next check, because a 404 never counts as success.
            if (code == (int)AcquireTransactionsRequestHelper.HttpStatusCode.NOT_FOUND && response.Contains("Account does not exist") && IsBankFeedsExpressMode())
            {
                // Launch dialog to inform about the change
                string msgBox = "There’s been a change to the Intuit Account associated with this company file.\nTo download your transactions, you need to set up bank feeds again.";
                string caption = "Intuit account";
                System.Windows.Forms.MessageBox.Show(msgBox, caption, System.Windows.Forms.MessageBoxButtons.OK);
            }

            if (!isSuccess || accountResponse == null) return;

            if (new CCConfigurationManager(bid) == null)
                return;

            // Launch the Refresh Connection
            LaunchRefreshWidgetEx(bid, fdpAccountIdList: accountResponse.fdpAccountId,
                                  startDate: accountResponse.lastTransactionDate, accountNumber: accountResponse.maskedAccountNum,
                                  bankName: accountResponse.bankName);
        }

        /// <summary>
        /// Opens the status-connection plugin. The configured URL is URL-encoded and wrapped as
        /// {"URL": ...}, the same way the embedded refresh launch does it.
        /// </summary>
        public void LaunchStatusWidget()
        {
            ProxyToQb proxyObj = new ProxyToQb();
            Dictionary<string, string> urlDic = new Dictionary<string, string>();
            string launchUrl  = HttpUtility.UrlEncode(CCConfigurationManager.GetFDPStatusConnectionUrl());

            urlDic.Add("URL", launchUrl);
            string strJsonPlugin = JsonConvert.SerializeObject(urlDic);
            string sWidgetLaunchCmd = "qbw:launch_appshell_plugin?pluginid=StatusConnection&plugincontext=" + strJsonPlugin;
            proxyObj.ProcessQBCommand(sWidgetLaunchCmd);
        }

        /// <summary>
        /// Serializes with JavaScriptSerializer rather than the Json.NET serializer used elsewhere
        /// in this class.
        /// </summary>
        internal static string AsJSON(object obj)
        {
            StringBuilder sb = new StringBuilder();
            JavaScriptSerializer ser = new JavaScriptSerializer();
            ser.Serialize(obj, sb);
            return sb.ToString();
        }

        /// <summary>
        /// Asks the feature bridge whether the user is master admin of the realm, and shows a
        /// warning box when not. The realm id is passed by ref, so the bridge may update the
        /// realmId field used by later requests.
        /// </summary>
        public bool checkIfUserIsMMA(int callDepth = 0)
        {
            bool isMMA = FeatureBridgeProxy.IsUserMasterAdminOfRealm(ref realmId);

            if (!isMMA)
            {                
                System.Windows.Forms.MessageBox.Show(UIStrings_OLBCenter.StrNonMMAError, UIStrings_OLBCenter.StrNonMMAErrorTitle,
                    System.Windows.Forms.MessageBoxButtons.OK,
                System.Windows.Forms.MessageBoxIcon.Exclamation);
            }

            return isMMA;
        }

        /// <summary>
        /// Synchronously refreshes the web session for the signed-in user. It returns true when no
        /// exception occurs and false, after logging, when one does.
        /// </summary>
        private bool doRefreshAuthTokens()
        {
            try
            {
                string userId = GetSignedInUserName();
                ROAHelper.Utils.IUSHelper.RefreshWebSessionSync(new ROAHelper.Model.IUSOptions(userId, false));
                return true;
            }
            catch (Exception e)
            {
                TraceMessage.Error("Exception in doRefreshAuthTokens. " + e.ToString());
            }
            return false;
        }

        /// <summary>
        /// Delegates to the shared connectivity check. performIdxPreChecks reads it first.
        /// </summary>
        public bool IsInternetConnectionAvailable()
        {
            return ROAHelper.Utils.ShowExpiryMessage.IsInternetConnectionAvailable();
        }

        /// <summary>
        /// Gates bank-feed actions in this order: connectivity, sign-in, then either the admin
        /// check (setup flow) or the realm-membership check. When suppressed, no dialog is shown,
        /// and the connectivity, admin and membership checks are skipped. For example, with
        /// isSupressed true and a signed-in user, it returns true straight after the sign-in check.
        /// </summary>
        public bool performIdxPreChecks(bool isSupressed = false, bool isSetupFlow = false)
        {
            // Offline with suppression on does not stop here; the sign-in check below still runs.
            if (!IsInternetConnectionAvailable() && !isSupressed)
            {
                string msgBox = "You're not connected to the internet. Something's up with your internet connection. Connect to the internet and try again.";
                string caption = "Internet Error";
                System.Windows.Forms.MessageBox.Show(msgBox, caption, System.Windows.Forms.MessageBoxButtons.OK);
                return false;
            }
            // A null OAuth2 header means the user is not signed in. The suppressed mode fails at
            // once, and the interactive mode offers the sign-in prompt.
            string userId = GetSignedInUserName();
            if (ROAHelper.Utils.IUSHelper.GetOAuth2Header(new ROAHelper.Model.IUSOptions(userId, false)) == null)  // if the user is not signed-in with IDP               
            {
                if (isSupressed)
                    return false;

                // Open the Common UX login view
                string msgBox = "You need to sign in to your Intuit Account to access bank feeds.";
                string caption = "Intuit account";
                if (MessageBox.Show(msgBox, caption, System.Windows.Forms.MessageBoxButtons.OKCancel, System.Windows.Forms.MessageBoxIcon.Information) == System.Windows.Forms.DialogResult.OK)
                {
                    // After a successful prompt the header is not checked again, and the remaining
                    // checks run.
                    if (!PromptUserToLogin(false, true, false, false, "IDX"))
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }

            ProxyToQb proxyObj = new ProxyToQb();

            // In the setup flow the admin check's result is returned directly, so the
            // realm-membership check below is not reached.
            if (!isSupressed)
            {
                /**** check if logged-in user is MMA only for FDP Setup flow ****/
                if (isSetupFlow)
                {
                    return checkIfUserIsMMA(); // no call depth specified since there is no dereg needed for FDP setup flow
                }
            }

            // Now check if logged-in user is a subscribed user of the company file
            if (!proxyObj.IsUserPartOfRealm() && !isSupressed)
            {
                // Reached only when not suppressed and the user is not a subscribed user of the
                // realm. A warning box is shown and the action is refused.
                string msgBox = "You don't have the permission to perform this action. You need to contact your primary admin for access.";
                string caption = "Intuit Account User Management";
                System.Windows.Forms.MessageBox.Show(msgBox, caption, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                return false;
            }            
            // Passing every check that applied, including the suppressed cases where most checks
            // are skipped, returns true.
            return true;
        }
 
    }
}
