/*
 * Keeps one lazily created shared agent that passes XML notification data to the signup model
 * assigned to it, so that model can refresh its list of accounts.
 */
using OLB_Center.WPF.Model.Signup;
using System;

namespace OLB_Center.WPF.Model
{
    public sealed class SignUpAgent
    {
        private static SignUpAgent _signupAgent;
        SignupModel _signupModel;

        internal SignupModel SignupModel
        {
            get { return _signupModel; }
            set { _signupModel = value; }
        }

        public static SignUpAgent Instance
        {
            get { return _signupAgent ?? (_signupAgent = new SignUpAgent()); }
        }

        public SignUpAgent()
        {
        }

        public int HandleNotification( String strXMLData )
        {
            // The notification is dropped unless the shared instance has been created and a model
            // has been assigned; 0 is returned either way.
            if ( _signupAgent != null && _signupModel != null )
            {
                _signupModel.RefreshQBListOfAccounts( strXMLData );
            }

            return 0;
        }
    }
}
