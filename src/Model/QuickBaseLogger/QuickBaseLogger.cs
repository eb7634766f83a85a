namespace OLB_Center.WPF.Model.QuickBaseLogger
{
    /// <summary>
    /// The logger's application token, database and table ids.
    /// </summary>
    public class QuickBaseLogger
    {
        public string AppToken { get; set; }
        public string DBId { get; set; }
        public string OLBErrorsTableId { get; set; }
        public string FISetupInfoTableId { get; set; }
    }
}
