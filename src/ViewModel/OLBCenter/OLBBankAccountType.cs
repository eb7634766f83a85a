/*
 * Holds an account type name, plus a filter name, and decides whether an account type string fits
 * that type. The setter raises a change notification only when the value differs.
 * AccountTypeMatches normalizes its argument, then picks a comparison rule by AccountType.
 */
using ManagedCommon.BusienssObjects;

namespace OLB_Center.WPF.ViewModel.OLBCenter
{
    public class OLBBankAccountType : BusinessBase
    {
        private string _accountType;
        public string AccountType
        {
            get { return this._accountType; }
            set
            {
                if (this._accountType != value)
                {
                    this._accountType = value;
                    this.NotifyPropertyChanged("AccountType");
                }
            }
        }
        public string FilterName
        {
            get;
            set;
        }
        public bool AccountTypeMatches(string qbAccountType)
        {
            bool retVal = false;
            // The argument is trimmed and lowercased, so " Checking " matches, but AccountType
            // itself is compared case-sensitively.
            qbAccountType = qbAccountType.Trim().ToLower();
            switch (this.AccountType)
            {
                case "Cash":
                    // Cash needs an exact match with one of four words, while Credit and Loan
                    // below accept substrings, so "credit card" matches Credit.
                    if (
                        qbAccountType.Equals("savings") ||
                         qbAccountType.Equals("cash") ||
                         qbAccountType.Equals("checking") ||
                         qbAccountType.Equals("bank")
                        )
                    {
                        retVal = true;
                    }
                    break;
                case "Credit":
                    if (qbAccountType.Contains("credit"))
                        retVal = true;
                    break;
                case "Loan":
                    if (qbAccountType.Contains("loan"))
                        retVal = true;
                    break;
                // Any other AccountType, including null, matches every input.
                default:
                    retVal = true;
                    break;
            }
            return retVal;
        }
    }
}
