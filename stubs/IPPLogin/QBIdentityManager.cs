// Stand-in for the host's sign-in library IPPLogin.dll: the signed-in user is the OLB_SIGNIN_USER
// setting (null when unset).
using System;

namespace SetUp.QIM
{
    public class QBIdentityManager
    {
        public static QBIdentityManager Instance { get; } = new QBIdentityManager();

        public string GetCurrentIAMUser()
        {
            return Environment.GetEnvironmentVariable("OLB_SIGNIN_USER");
        }
    }
}
