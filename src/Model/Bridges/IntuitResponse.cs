namespace OLB_Center.WPF.Model.Bridges
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Serialization;

    /// <summary>
    /// The identity service's reply: the realm's accounts and whether each is subscribed to the app.
    /// </summary>
    [XmlRoot("IntuitResponse")]
    public class IntuitResponse
    {
        [XmlArray("Accounts")]
        [XmlArrayItem("Account")]
        public List<IDSAccount> Accounts { get; set; }
    }

    public class IDSAccount
    {
        public string AccountId { get; set; }
        /// <summary>
        /// Set for credit card accounts only.
        /// </summary>
        public string CCNumber { get; set; }
        public bool SubscribedToApp { get; set; }
    }

    class IDSResponseWrapper
    {
        private readonly List<IDSAccount> _accounts;

        /// <summary>
        /// A null response holds no accounts.
        /// </summary>
        public IDSResponseWrapper(IntuitResponse response)
        {
            _accounts = response?.Accounts ?? new List<IDSAccount>();
        }

        public List<string> GetAccIDsSubscribedToApp()
        {
            return _accounts.Where(account => account.SubscribedToApp).Select(account => account.AccountId).ToList();
        }

        public List<string> GetAccIDsNotSubscribedToApp()
        {
            return _accounts.Where(account => !account.SubscribedToApp).Select(account => account.AccountId).ToList();
        }

        public List<string> GetCCNumsSubscribedToApp()
        {
            return _accounts.Where(account => account.SubscribedToApp && !string.IsNullOrEmpty(account.CCNumber))
                            .Select(account => account.CCNumber).ToList();
        }
    }
}
