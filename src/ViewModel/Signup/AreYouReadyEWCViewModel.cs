/*
 * Declares a signup step view model that adds nothing to its base class.
 */
namespace OLB_Center.WPF.ViewModel.Signup
{
    internal class AreYouReadyEWCViewModel : SignupViewModelBase
    {
        public AreYouReadyEWCViewModel()
        {

        }


    }
}
