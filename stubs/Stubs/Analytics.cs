// Stand-in for the host's analytics library: an event is traced.
namespace OLBUICustomControlLibrary.WPF.ViewModel
{
    using ManagedCommon.Utils.Tracing;

    public static class Helper
    {
        public static void TrackingToSplunkAndDataLake(string message)
        {
            TraceMessage.Info("analytics: " + message);
        }
    }
}
