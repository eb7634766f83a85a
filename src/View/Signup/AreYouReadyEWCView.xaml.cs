/*
 * Code-behind for a WPF user control whose only logic is building its XAML-defined layout when
 * constructed.
 */
using Newtonsoft.Json;
using OLB_Center.WPF.View.Signup;
using OLB_Center.WPF.ViewModel.Signup;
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
            // Loads the control's XAML markup; without this call the control would show nothing.
            InitializeComponent();
        }
    }
}
