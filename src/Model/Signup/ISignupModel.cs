/*
 * Declares the IPP settings struct and the sign-up contract. The contract fetches login keys and
 * logs in to an FI, by name or numeric id, using credentials or a session id.
 */
using OLB_Center.WPF.Model.FIDIRParser;

namespace OLB_Center.WPF.Model.Signup
{
    public struct IppInfoStruct
    {
        public bool IsIPPEnabled;
        public string IPPURL;
        public IPPFrequency IPPFrequency;
    }

    interface ISignupModel
    {
        bool GetLoginKeysForFI(string strFIName);
        bool GetLoginKeysForFI(int fiId);
        bool LoginToFI(string strFIName, string username, string password);
        bool LoginToFI(int fiId, string username, string password);
        bool LoginToFI(int fiId, string sessionId);
    }
}
