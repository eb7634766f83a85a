/*
 * Lazily creates one shared QuickBaseLogger with fixed token, database and table ids; the first
 * call builds it, and every later call returns that same cached instance.
 */
namespace OLB_Center.WPF.Model.QuickBaseLogger
{
    public class QuickBaseLoggerFactory
    {
        private static QuickBaseLogger _obj;

        public static QuickBaseLogger GetQuickBaseLogger()
        {
            if (_obj == null)
            {
                _obj = new QuickBaseLogger
                {
                    AppToken = "YOUR_QUICKBASE_APP_TOKEN",
                    DBId = "YOUR_QUICKBASE_DB_ID",
                    OLBErrorsTableId = "YOUR_ERRORS_TABLE_ID",
                    FISetupInfoTableId = "YOUR_FI_SETUP_TABLE_ID"
                };
            }

            return _obj;
        }
    }
}
