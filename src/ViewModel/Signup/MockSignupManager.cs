/*
 * Supplies a SignupModel built from mock collaborators rather than live services. A MockSetUpProxy
 * provides the FIDIR path and becomes the model's SetupProxy. A MockCCManager, marked as having
 * finished customer setup, provides the signup and transaction download objects attached to the
 * model.
 */
using System;

using OLBCustomerCentralClient;

using OLB_Center.WPF.Model;
using OLB_Center.WPF.Model.FIDIRParser;
using OLB_Center.WPF.Model.Signup;


namespace OLB_Center.WPF.ViewModel.Signup
{
    class MockSignupManager : SignupManager
    {
        public bool MockCCService { get; set; }

        public MockSignupManager()
        {
            MockCCService = false; 

        }
        
        public override SignupModel GetSignupModel()
        {
            MockSetUpProxy mocksetup = new MockSetUpProxy();
            string sFIDIRPath = mocksetup.GetFIDirPath();
            MockCCManager mockCCManager = new MockCCManager();
            mockCCManager.CustomerSetupDone = true;

            OLBCustomerCentralClient.ISignUp signup = mockCCManager.GetSignup();
            
            string popularFIsIniFile = @".\\\\PopularFIs.ini";

            SignupModel signupModel = null;
            try
            {
                signupModel = new SignupModel(sFIDIRPath, popularFIsIniFile);
                signupModel.SetupProxy = mocksetup;
            }
            catch (Exception ex)
            {
                // If construction fails, the exception goes to ExceptionHandler with the
                // display-message option. Should that call return, signupModel is still null and
                // the method returns null.
                ExceptionHandler.ThrowFIDIRException(ex, enumExceptionHandlerOptions.kDisplayMessage);
            }

            if (signupModel != null)
            {
                signupModel.CCSignUp = signup;
                signupModel.CCDownload = mockCCManager.GetTransactionDownload();
                return signupModel;
            }

            return null;
        }
    }
}
