using ManagedCommon.BusienssObjects;
using ManagedCommon.Commands;
using OLB_Center.WPF.Resources;
using OLBCustomerCentralClient;
using System.Windows.Input;

namespace OLB_Center.WPF.ViewModel.Signup
{
    /// <summary>
    /// Controls the display information on the What's next screen.
    /// </summary>
    public class WhatsNextViewModel : BusinessBase
    {
        private ICommand _IGotoChooseFI;
        private ICommand _IGotoBankingCenter;

        public WhatsNextViewModel()
        {
            GotoChooseFICommand = new DelegateCommand<object>(OnGotoChooseFICommandExecuted);
            GotoBankingCenterCommand = new DelegateCommand<object>(OnGotoBankingCenterCommandExecuted);
        }
        /// <summary>
        /// For go to Choose FI screen command
        /// </summary>
        public ICommand GotoChooseFICommand
        {
            get { return _IGotoChooseFI; }

            // Raising the change notification lets a view already bound to this property pick up a
            // command assigned after binding.
            set
            {
                this._IGotoChooseFI = value;
                this.NotifyPropertyChanged("GotoChooseFICommand");
            }
        }
        /// <summary>
        /// For go to banking center screen command
        /// </summary>
        public ICommand GotoBankingCenterCommand
        {
            get { return _IGotoBankingCenter; }

            // Same notification rule as the Choose FI command, so late assignment still reaches
            // the bound view.
            set
            {
                this._IGotoBankingCenter = value;
                this.NotifyPropertyChanged("GotoBankingCenterCommand");
            }
        }
        /// <summary>
        /// Content for node 1 of What's next screen.
        /// </summary>
        public string WhatsNextLn1
        {
            // The first line is shown in upper case while the other two keep their resource
            // casing, so changing the resource text does not change this line's casing.
            get { return DisplayStringResources.Common_WhatsNext_Ln1.ToUpper(); }
        }
        /// <summary>
        /// Content for node 2 of What's next screen.
        /// </summary>
        public string WhatsNextLn2
        {
            get { return DisplayStringResources.Common_WhatsNext_Ln2; }
        }
        /// <summary>
        /// Content for node 3 of What's next screen.
        /// </summary>
        public string WhatsNextLn3
        {
            get { return DisplayStringResources.Common_WhatsNext_Ln3; }
        }
        /// <summary>
        /// Go to Choose FI Command
        /// </summary>
        /// <param name="parameter"></param>
        private void OnGotoChooseFICommandExecuted(object parameter)
        {
            // Only shows a Windows Forms message box; no screen change happens here.
            System.Windows.Forms.MessageBox.Show("Hypothetically, you have reached to \"Choose FI screen\".", "Place holder");
        }
        /// <summary>
        /// Go to Banking Center Command
        /// </summary>
        /// <param name="parameter"></param>
        private void OnGotoBankingCenterCommandExecuted(object parameter)
        {
            // Only shows a message box; no window is opened.
            System.Windows.Forms.MessageBox.Show("Hypothetically, you have reached to \"Banking Center Window\".", "Place holder");
        }
    }
}
