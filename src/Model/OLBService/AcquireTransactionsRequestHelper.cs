namespace OLB_Center.WPF.Model.OLBService
{
    public static class AcquireTransactionsRequestHelper
    {
        /// <summary>
        /// The HTTP statuses the bank-feeds service calls look for.
        /// </summary>
        public enum HttpStatusCode
        {
            OK = 200,
            NOT_FOUND = 404,
            InternalServerError = 500,
            ServiceUnavailable = 503
        }
    }
}
