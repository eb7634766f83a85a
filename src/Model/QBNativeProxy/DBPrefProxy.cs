/*
 * Wraps two native preference calls from QBONLI32.DLL so that callers get a success flag for
 * writes and a string or null for reads, never an exception. Both calls marshal names and values
 * as ANSI strings and pass the bEncrypt flag through unchanged.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;


namespace OLB_Center.WPF.Model.QBNativeProxy
{
    class DBPrefProxy
    {
        [DllImport("QBONLI32.DLL", EntryPoint = "ReadPreferencesFromDB")]
        private static extern void ReadPreferencesFromDB([MarshalAs(UnmanagedType.LPStr)] String prefName, [MarshalAs(UnmanagedType.LPStr)] StringBuilder prefValue, bool bEncrypt);

        [DllImport("QBONLI32.DLL", EntryPoint = "WritePreferencesToDB")]
        private static extern void WritePreferencesToDB([MarshalAs(UnmanagedType.LPStr)] String prefName, [MarshalAs(UnmanagedType.LPStr)] String prefValue, bool bEncrypt);

        /// <summary>
        /// Capacity of the buffer the native read fills.
        /// </summary>
        static readonly int DBPREFMAXLEN = 500;

        public static bool WritePreferencesToQB(string prefName, string prefValue, bool bEncrypt)
        {
            bool retVal = true;
            try
            {
                WritePreferencesToDB(prefName, prefValue, bEncrypt);
            }
            catch(Exception e)
            {
                // Exceptions from the native call, such as a missing DLL or entry point, are
                // reported as false.
                retVal = false;
            }
            return retVal;
        }

        public static string ReadPreferencesFromQB(string prefName, bool bEncrypt)
        {
            string retVal = null;

            StringBuilder val = new StringBuilder(DBPREFMAXLEN);

            try
            {
                ReadPreferencesFromDB(prefName, val, bEncrypt);
                retVal = val.ToString();
            }
            catch (Exception e)
            {
                // Null marks a failed read, which keeps it apart from a stored empty value.
                retVal = null;
            }
            return retVal;
        }
    }
}
