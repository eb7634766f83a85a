using ManagedCommon.BusienssObjects;

namespace OLB_Center.WPF.ViewModel.Signup
{
    /// <summary>
    /// Base of the sign-up steps; each step has the bank panel's view model.
    /// </summary>
    public class SignupViewModelBase : BusinessBase
    {
        protected ShowFIViewModel _showFIVM = new ShowFIViewModel();

        public virtual bool CanMoveNext()
        {
            return true;
        }

        public virtual bool CanMovePrevious()
        {
            return true;
        }
    }
}
