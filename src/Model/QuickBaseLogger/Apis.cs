/*
 * Holds the API action names that are sent to authenticate and to add a record.
 */
namespace OLB_Center.WPF.Model.QuickBaseLogger
{
    public static class Apis
    {
        public const string Authenticate = @"API_Authenticate";
        public const string AddRecord = "API_AddRecord";
    }
}
