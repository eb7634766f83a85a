using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml.Linq;
using OLBCustomerCentralClient;
using OLB_Center.WPF.Model.FIDIRParser;

namespace OLB_Center.WPF.Model.Signup
{
    /// <summary>
    /// The sign-up state: the institution directory, the popular institutions and their logos,
    /// the selected institution and the host's accounts list.
    /// </summary>
    public class SignupModel
    {
        private const string PopularFICategory = "PopularFIs";

        private readonly FIListFileImpl _fiList = new FIListFileImpl();
        /// <summary>
        /// Logo file of each popular institution, by name.
        /// </summary>
        private readonly Dictionary<string, string> _popularFILogos = new Dictionary<string, string>();
        private string _selectedFIName;

        /// <summary>
        /// A failure throws an Exception whose Message is the enumFIDIRReturnType number and whose
        /// InnerException, where fields failed, carries the enumHelperFIDIRReturnType bits.
        /// </summary>
        public SignupModel(string sFIDIRPath, string popularFIsIniFile)
        {
            enumFIDIRReturnType result = _fiList.Load(sFIDIRPath);
            if (result != enumFIDIRReturnType.kFIDIRSuccess)
            {
                throw LoadFailure(result, _fiList.HelperReturnType);
            }
            enumHelperFIDIRReturnType iniResult = LoadPopularFIs(new INIFileHandler(popularFIsIniFile));
            if (iniResult != enumHelperFIDIRReturnType.kFIDIRHelperSuccess)
            {
                throw LoadFailure(enumFIDIRReturnType.kINIFileInvalid, iniResult);
            }
        }

        public MockSetUpProxy SetupProxy { get; set; }
        public ISignUp CCSignUp { get; set; }
        public ITransactionDownload CCDownload { get; set; }

        public List<QBOLBAccount> QBListOfAccounts { get; private set; } = new List<QBOLBAccount>();

        public IFIRecord SelectedFIRecord { get; private set; }

        public string SelectedFIName
        {
            get { return _selectedFIName; }
            set
            {
                IFIRecord record = null;
                _selectedFIName = value;
                if (value != null)
                {
                    _fiList.FIRecordList.TryGetValue(value, out record);
                }
                SelectedFIRecord = record;
            }
        }

        /// <summary>
        /// The selected popular institution's logo; null for any other institution.
        /// </summary>
        public ImageSource SelectedFILogoSource
        {
            get
            {
                string logoFile;
                if (_selectedFIName == null || !_popularFILogos.TryGetValue(_selectedFIName, out logoFile))
                {
                    return null;
                }
                return new BitmapImage(new Uri(Path.GetFullPath(logoFile)));
            }
        }

        /// <summary>
        /// Reads the host's accounts list, &lt;QBAccounts&gt; holding one &lt;Account Name=".."
        /// Type=".."/&gt; per account.
        /// </summary>
        public void RefreshQBListOfAccounts(string strXMLData)
        {
            List<QBOLBAccount> accounts = XDocument.Parse(strXMLData).Root.Elements("Account")
                .Select(account => new QBOLBAccount { AccntName = (string)account.Attribute("Name"), AccountType = (string)account.Attribute("Type") })
                .ToList();
            accounts.Sort(new QbAccountsSort());
            QBListOfAccounts = accounts;
        }

        /// <summary>
        /// The INI file names each popular institution as a key of its PopularFIs category, with
        /// its logo file as the value.
        /// </summary>
        private enumHelperFIDIRReturnType LoadPopularFIs(INIFileHandler iniFile)
        {
            if (!iniFile.GetCategories().Contains(PopularFICategory))
            {
                return enumHelperFIDIRReturnType.kINICategoryNotFound;
            }
            List<string> fiNames = iniFile.GetKeys(PopularFICategory);
            if (fiNames.Count == 0)
            {
                return enumHelperFIDIRReturnType.kINIKeyNotFound;
            }
            foreach (string fiName in fiNames)
            {
                string logoFile = iniFile.GetDatFileString(PopularFICategory, fiName, string.Empty);
                if (logoFile.Length == 0)
                {
                    return enumHelperFIDIRReturnType.kINIValueNotFound;
                }
                _popularFILogos[fiName] = logoFile;
                IFIRecord record;
                if (_fiList.FIRecordList.TryGetValue(fiName, out record))
                {
                    record.IsPopularFi = true;
                }
            }
            return enumHelperFIDIRReturnType.kFIDIRHelperSuccess;
        }

        private static Exception LoadFailure(enumFIDIRReturnType result, enumHelperFIDIRReturnType helperResult)
        {
            Exception fieldsFailed = helperResult == enumHelperFIDIRReturnType.kFIDIRHelperSuccess
                ? null : new Exception(((int)helperResult).ToString());
            return new Exception(((int)result).ToString(), fieldsFailed);
        }
    }
}
