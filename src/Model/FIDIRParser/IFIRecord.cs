namespace OLB_Center.WPF.Model.FIDIRParser
{
    /// <summary>
    /// One financial institution of the FIDIR file.
    /// </summary>
    public interface IFIRecord
    {
        bool IsActiveFi { get; }
        string BankId { get; }
        string FiName { get; }
        /// <summary>
        /// Set from the popular institutions' INI file once the FIDIR is loaded.
        /// </summary>
        bool IsPopularFi { get; set; }
        string FiHomePageUrl { get; }
        string FiCustomerServicePhoneNumber { get; }
    }

    public class FIRecord : IFIRecord
    {
        public bool IsActiveFi { get; set; }
        public string BankId { get; set; }
        public string FiName { get; set; }
        public bool IsPopularFi { get; set; }
        public string FiHomePageUrl { get; set; }
        public string FiCustomerServicePhoneNumber { get; set; }
    }
}
