namespace OLB_Center.WPF.Utils
{
    /// <summary>
    /// A financial institution of the add-connection widget's reply.
    /// </summary>
    public class Provider
    {
    }

    /// <summary>
    /// The refresh widget's reply through the composable APIs.
    /// </summary>
    public class IDXV3_ComposableAPI_Response
    {
        public string status { get; set; }
    }

    public class RefreshErrorIDX3
    {
        public string Code { get; set; }
        public string Message { get; set; }
    }

    /// <summary>
    /// The refresh widget's reply otherwise: a connection status and, on error, its detail.
    /// </summary>
    public class RefreshSuccess
    {
        public string connectionStatus { get; set; }
    }

    public class RefreshError
    {
        public RefreshErrorDetail detail { get; set; }
    }

    public class RefreshErrorDetail
    {
        public string code { get; set; }
    }
}
