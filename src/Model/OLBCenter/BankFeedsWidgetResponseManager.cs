namespace OLB_Center.WPF.Model.OLBCenter
{
    /// <summary>
    /// Keeps the refresh widget's last reply that the host handed on.
    /// </summary>
    public sealed class BankFeedsWidgetResponseManager
    {
        private string _refreshWidgetResponse = string.Empty;

        public static BankFeedsWidgetResponseManager GetInstance { get; } = new BankFeedsWidgetResponseManager();

        /// <summary>
        /// Empty when no reply came since the last clear.
        /// </summary>
        public string GetWidgetConnectionResponse()
        {
            return _refreshWidgetResponse;
        }

        public void SetWidgetConnectionResponse(string response)
        {
            _refreshWidgetResponse = response ?? string.Empty;
        }

        public void ClearRefreshWidgetResponse()
        {
            _refreshWidgetResponse = string.Empty;
        }
    }
}
