/*
 * Backs a signup screen that walks the user through importing transactions by hand. It exposes
 * localized header and instruction strings, one of which has the selected financial institution's
 * name inserted, and a command that opens that institution's home page. Either constructor
 * captures the name and home page URL and pushes the logo, URL and phone data into _showFIVM
 * through RefreshState. The first constructor reads these values from a SignupModel, and the
 * second takes them as separate arguments.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

using ManagedCommon.Commands;

using OLB_Center.WPF.Resources;
using OLB_Center.WPF.Model.Signup;
using ManagedCommon.Utils;

namespace OLB_Center.WPF.ViewModel.Signup
{
    public class ManuallyImportTransactionsViewModel : SignupViewModelBase
    {
        /// <summary>
        /// With a null model nothing is captured, so the name formats as empty text and the browser
        /// command gets an empty url value. When SelectedFIRecord is null, only the URL stays null,
        /// while the name and _showFIVM are still filled from the model.
        /// </summary>
        public ManuallyImportTransactionsViewModel(SignupModel signupModel)
        {
            _ucSignupModel = signupModel;

            if (_ucSignupModel != null)
            {
                _selectedFIName = _ucSignupModel.SelectedFIName;

                if (_ucSignupModel.SelectedFIRecord != null)
                {
                    _fiHomePageUrl = _ucSignupModel.SelectedFIRecord.FiHomePageUrl;
                }

                _showFIVM.RefreshState(_ucSignupModel);
            }        
        }

        public ManuallyImportTransactionsViewModel(ImageSource selectedFILogo, string selectedFIName, string fiHomePageUrl, string selectedFiPhoneNo)
        {
            _selectedFIName = selectedFIName;
            _fiHomePageUrl = fiHomePageUrl;
            _showFIVM.RefreshState(selectedFILogo, fiHomePageUrl, selectedFiPhoneNo);
        }

        public string WindowHeader
        {
            get { return DisplayStringResources.WcInstr_Header; }
        }

        public string Instruction1Header
        {
            get { return DisplayStringResources.WcInstr_Inst1Header; }
        }

        public string Instruction1DetailsPart1
        {
            get { return DisplayStringResources.WcInstr_Inst1DetailsPart1; }
        }

        public string Instruction1DetailsPart2
        {
            get
            {
                // The resource is used as a format string whose argument is the institution name
                // captured by the constructor.
                return string.Format(DisplayStringResources.WcInstr_Inst1DetailsPart2, _selectedFIName);
            }
        }

        public string Instruction1DetailsPart3
        {
            get { return DisplayStringResources.WcInstr_Inst1DetailsPart3; }
        }

        public string Instruction2Header
        {
            get { return DisplayStringResources.WcInstr_Inst2Header; }
        }

        public string Instruction2Details
        {
            get { return DisplayStringResources.WcInstr_Inst2Details; }
        }

        public string Instruction3Header
        {
            get { return DisplayStringResources.WcInstr_Inst3Header; }
        }

        public string Instruction3Details
        {
            get { return DisplayStringResources.WcInstr_Inst3Details; }
        }

        public string Instruction4Header
        {
            get { return DisplayStringResources.WcInstr_Inst4Header; }
        }

        public string Instruction4Details
        {
            get { return DisplayStringResources.WcInstr_Inst4Details; }
        }

        public ICommand OpenBankWebsiteCommand
        {
            get
            {
                // Created on first read and cached, so every binding gets the same command
                // instance.
                if (_IOpenBankWebsiteCommand == null)
                {
                    _IOpenBankWebsiteCommand = new DelegateCommand<object>(OnBankUrlCommandExecuted);
                }
                return _IOpenBankWebsiteCommand;
            }
        }

        /// <summary>
        /// Appends the home page URL captured at construction, not any later value held by
        /// _showFIVM, to a qbw:qbbrowser command with modal=yes, and hands the command to a new
        /// ProxyToQb.
        /// </summary>
        private void OnBankUrlCommandExecuted(object parameter)
        {
            ProxyToQb qb = new ProxyToQb();
            qb.ExecQBCommand("qbw:qbbrowser?url=" + _fiHomePageUrl + "&modal=yes");
        }
  
        
        #region Private Fields

        private SignupModel _ucSignupModel;
        private ICommand _IOpenBankWebsiteCommand;

        private string _selectedFIName;
        private string _fiHomePageUrl;

        #endregion
    }
}
