using ConfigEngine;
using ConfigurationLib;
using Newtonsoft.Json;
using OLB_Center.WPF.Model.Data;
using OLB_Center.WPF.Model.GlobalData;
using OLB_Center.WPF.Model.Utilities;
using OLB_Center.WPF.View.Signup;
using OLB_Center.WPF.View.Signup.ContainerView;
using OLB_Center.WPF.ViewModel.Signup;
using OLB_Center.WPF.ViewModel.Signup.ContainerViewModel;
using OLB_Center.WPF.ViewModel.Signup.ContainerViewModel.SignupWizardSecondaryStepManager;
using System.Windows;
using System.Windows.Controls;

namespace OLB_Center.WPF.View.Signup
{
    /// <summary>
    /// Interaction logic for AreYouReadyEWCView.xaml
    /// </summary>
    public partial class AreYouReadyEWCView : UserControl
    {
        public AreYouReadyEWCView()
        {
        }
    }
}
