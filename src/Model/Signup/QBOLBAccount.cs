namespace OLB_Center.WPF.Model.Signup
{
    /// <summary>
    /// One account of the host's accounts list.
    /// </summary>
    public class QBOLBAccount
    {
        public string AccntName { get; set; }
        public string AccountType { get; set; }
    }
}
