using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using OLB_Center.WPF.Utils;

namespace OLB_Center.WPF.Model
{
    public sealed class OLBCenterAgent
    {
        private static OLBCenterAgent _olbCenterAgent;

        /// <summary>
        /// Error code of each account in error, by masked account number, from the status
        /// widget's last reply.
        /// </summary>
        public Dictionary<string, string> isErrorPresent = new Dictionary<string, string>();

        public static OLBCenterAgent Instance
        {
            get { return _olbCenterAgent ?? (_olbCenterAgent = new OLBCenterAgent()); }
        }

        public OLBCenterAgent()
        {
        }

        /// <summary>
        /// Reads the status widget's reply (an ErrResponse): an account with a status code is in
        /// error, one without is not.
        /// </summary>
        public void HandleStatusResponse(String strJsonData)
        {
            ErrResponse response = JsonConvert.DeserializeObject<ErrResponse>(strJsonData);
            foreach (Accounts account in response?.accounts ?? new List<Accounts>())
            {
                if (account.accountNumberMasked == null)
                {
                    continue;
                }
                if (string.IsNullOrEmpty(account.statusCode))
                {
                    isErrorPresent.Remove(account.accountNumberMasked);
                }
                else
                {
                    isErrorPresent[account.accountNumberMasked] = account.statusCode;
                }
            }
        }
    }
}
