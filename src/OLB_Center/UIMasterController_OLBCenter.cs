namespace OLB_Center
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Windows;
    using System.Windows.Interop;
    using OLB_Center.WPF.Model;
    using OLB_Center.WPF.Model.OLBCenter;
    using OLB_Center.WPF.Model.Signup;
    using OLB_Center.WPF.Utils;
    using OLB_Center.WPF.View.Signup;
    using OLB_Center.WPF.ViewModel.Signup;

    internal class UIMasterController_OLBCenter
    {
        /// <summary>
        /// Sets up the sign-up model with the host's accounts list, then opens the sign-up window
        /// over the host window and returns its handle.
        /// </summary>
        public IntPtr RunOLB_Center(String strSchema, String strXMLData, Int64 nVal)
        {
            SignupModel signupModel = new MockSignupManager().GetSignupModel();
            SignUpAgent.Instance.SignupModel = signupModel;
            signupModel.RefreshQBListOfAccounts(strXMLData);
            return OpenSignupWindow(nVal);
        }

        /// <summary>
        /// The schema names a widget's connection type for a widget's reply: the status widget's
        /// goes to OLBCenterAgent, the others' to BankFeedsWidgetResponseManager. Any other
        /// notification is the host's accounts list.
        /// </summary>
        public void HandleNotification(String strSchema, String strXMLData)
        {
            if (strSchema == null || !Enum.IsDefined(typeof(connetiontType), strSchema))
            {
                SignUpAgent.Instance.HandleNotification(strXMLData);
            }
            else if ((int)Enum.Parse(typeof(connetiontType), strSchema) == WidgetConnectionConstants.StatusConnection)
            {
                OLBCenterAgent.Instance.HandleStatusResponse(strXMLData);
            }
            else
            {
                BankFeedsWidgetResponseManager.GetInstance.SetWidgetConnectionResponse(strXMLData);
            }
        }

        /// <summary>
        /// Kept apart so that the model is set up where WPF is absent.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static IntPtr OpenSignupWindow(Int64 parentWindow)
        {
            Window window = new Window
            {
                Content = new AreYouReadyEWCView { DataContext = new AreYouReadyEWCViewModel() },
                SizeToContent = SizeToContent.WidthAndHeight
            };
            WindowInteropHelper helper = new WindowInteropHelper(window) { Owner = new IntPtr(parentWindow) };
            window.Show();
            return helper.Handle;
        }
    }
}
