/*
 * Holds the display state of the selected financial institution: its logo, home page URL, a
 * shortened form of that URL and a customer service phone number. Each property setter raises a
 * change notification. Either RefreshState overload refills this state, one from a SignupModel and
 * one from separate values, and both derive the short URL the same way. The command built in the
 * constructor opens whatever SelectedFIURL holds when it runs.
 */
using System;
using System.Windows.Input;
using System.Windows.Media;

using ManagedCommon.Commands;
using ManagedCommon.Utils;

using OLB_Center.WPF.Resources;
using OLB_Center.WPF.Model.Signup;
using ManagedCommon.BusienssObjects;
using NotifyPropertyChangedBase = ManagedCommon.BusienssObjects.BusinessBase;

namespace OLB_Center.WPF.ViewModel.Signup
{
    public class ShowFIViewModel : NotifyPropertyChangedBase
    {
        public  ShowFIViewModel()
	    {
            _IOpenBankWebsite = new DelegateCommand<object>(OnBankUrlCommandExecuted);
	    }

        /// <summary>
        /// A null model changes nothing. A model without SelectedFIRecord updates only the logo,
        /// leaving the URL, short URL and phone number from before.
        /// </summary>
        public void RefreshState(SignupModel signupModel)
        {
            if (signupModel != null)
            {
                SelectedFILogo = signupModel.SelectedFILogoSource;
                if (signupModel.SelectedFIRecord != null)
                {
                    SelectedFIURL = signupModel.SelectedFIRecord.FiHomePageUrl;
                    

                    int i = (SelectedFIURL != null && SelectedFIURL.Length >= 8) ? SelectedFIURL.IndexOf('/', 8) : -1;

                    if (i > 0)
                        SelectedFIUrlSmall = SelectedFIURL.Substring(0, i);
                    else
                        SelectedFIUrlSmall = SelectedFIURL;

                    SelectedFIPhoneNo = signupModel.SelectedFIRecord.FiCustomerServicePhoneNumber;
                }
            }
        }

        public void RefreshState(ImageSource selectedFILogo, string selectedFIURL, string selectedFIPhoneNo)
        {
            SelectedFILogo = selectedFILogo;

            SelectedFIURL = selectedFIURL;
            int i = (SelectedFIURL != null && SelectedFIURL.Length >= 8) ? SelectedFIURL.IndexOf('/', 8) : -1;

            if (i > 0)
                SelectedFIUrlSmall = SelectedFIURL.Substring(0, i);
            else
                SelectedFIUrlSmall = SelectedFIURL;

            SelectedFIPhoneNo = selectedFIPhoneNo;
        }

        private void OnBankUrlCommandExecuted(object parameter)
        {
            ProxyToQb qb = new ProxyToQb();
            // SelectedFIURL is read when the command runs, so it follows the latest RefreshState.
            qb.ExecQBCommand("qbw:qbbrowser?url=" + SelectedFIURL + "&modal=yes");
        }

        public ICommand OpenBankWebsiteCommand
        {
            get { return _IOpenBankWebsite; }
        }

        public ImageSource SelectedFILogo
        {
            get
            {
                // A logo whose height and width are both at most 1 is treated as missing and read
                // as null.
                if (_selectedFILogo == null || (_selectedFILogo.Height <= 1 && _selectedFILogo.Width <= 1))
                {
                    return null;
                }
                else
                {
                    return _selectedFILogo;
                }
            }
            set
            {
                _selectedFILogo = value;
                this.NotifyPropertyChanged("SelectedFILogo");
            }
        }
        public string SelectedFIUrlSmall
        {
            get { return _selectedFIUrlSmall; }
            set
            {
                _selectedFIUrlSmall = value;
                this.NotifyPropertyChanged("SelectedFIUrlSmall");
            }
        }
        public string LabelServiceProvidedBy
        {
            get { return DisplayStringResources.Common_ServiceProvidedBy; }
        }

        public string SelectedFIURL
        {
            get { return _selectedFIURL; }
            set
            {
                _selectedFIURL = value;
                this.NotifyPropertyChanged("SelectedFIURL");
            }
        }
        public string SelectedFIPhoneNo
        {
            get { return _selectedFIPhoneNo; }
            set
            {
                _selectedFIPhoneNo = value;
                this.NotifyPropertyChanged("SelectedFIPhoneNo");
            }
        }


        #region Private Fields
      
        private ICommand _IOpenBankWebsite;
        private ImageSource _selectedFILogo;
        private string _selectedFIURL;
        private string _selectedFIUrlSmall;
        private string _selectedFIPhoneNo;

  
        #endregion
    }


}
