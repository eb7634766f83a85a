/*
 * Declares three data-contract classes whose public fields hold account details, a transaction
 * status update and an unmatched-transaction count. Each field marked DataMember is serialized
 * under its own field name, since no Name is given. The classes share no state.
 */
using System.Runtime.Serialization;

namespace OLB_Center.WPF.ViewModel.Signup
{
    [DataContract]
    public class IDXAccount
    {
        [DataMember]
        public string fdpAccountID;
        [DataMember]
        public string accountCategory;
        [DataMember]
        public string accountType;
        [DataMember]
        public string accountNumberMasked;
        [DataMember]
        public double currentBalance;
        [DataMember]
        public string nickName;

        public IDXAccount()
        {
        }
    }

    [DataContract]
    public class SetFDPTransactionStatusInput
    {
        [DataMember]
        public string transactionId;
        [DataMember]
        public short transactionStatus;
        
        /// <summary>
        /// Both arguments are stored as given, with no checks, so a null id is serialized as null.
        /// </summary>
        public SetFDPTransactionStatusInput(string txnId, short st)
        {
            transactionId = txnId;
            transactionStatus = st;
        }
    }

    [DataContract]
    public class TransactionCountResponse
    {
        /// <summary>
        /// If incoming data lacks this member, it keeps its default of zero because the member is
        /// not marked required.
        /// </summary>
        [DataMember]
        public int numberOfUnMatchedTransactions;

        public TransactionCountResponse()
        {
        }
    }
}
