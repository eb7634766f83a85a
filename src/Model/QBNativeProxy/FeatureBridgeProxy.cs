using System;
using System.Text;
using System.Runtime.InteropServices;


namespace OLB_Center.WPF.Model.QBNativeProxy
{
    class FeatureBridgeProxy
    {
        [DllImport("FeaturesBridge.DLL", EntryPoint = "GetRealmId", CallingConvention = CallingConvention.Cdecl)]
        private static extern int GetRealmIdFromHost([MarshalAs(UnmanagedType.LPStr)] StringBuilder realmId, int size);

        [DllImport("FeaturesBridge.DLL", EntryPoint = "GetOauthBasedWebResponse", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.LPStr)]
        private static extern String GetOauthBasedWebResponseFromHost([MarshalAs(UnmanagedType.LPStr)] String url);

        [DllImport("FeaturesBridge.DLL", EntryPoint = "IsUserMasterAdminOfRealm", CallingConvention = CallingConvention.Cdecl)]
        private static extern bool IsUserMasterAdminOfRealmFromHost([MarshalAs(UnmanagedType.LPStr)] StringBuilder realmId, int size);

        static readonly int REALMIDMAXLEN = 64;

        /// <summary>
        /// The company's realm id; empty when the company has none.
        /// </summary>
        public static string GetRealmId()
        {
            StringBuilder realmId = new StringBuilder(REALMIDMAXLEN);
            GetRealmIdFromHost(realmId, REALMIDMAXLEN);
            return realmId.ToString();
        }

        /// <summary>
        /// The host's signed request; the text "False" when the user declines to sign in.
        /// </summary>
        public static string GetOauthBasedWebResponse(string url)
        {
            return GetOauthBasedWebResponseFromHost(url);
        }

        /// <summary>
        /// An empty realm id is filled with the company's.
        /// </summary>
        public static bool IsUserMasterAdminOfRealm(ref string realmId)
        {
            StringBuilder realm = new StringBuilder(realmId, REALMIDMAXLEN);
            bool isMasterAdmin = IsUserMasterAdminOfRealmFromHost(realm, REALMIDMAXLEN);
            realmId = realm.ToString();
            return isMasterAdmin;
        }
    }
}
