/*
 * Builds the signup model through the mock manager, which reads FIDIR.txt beside the test assembly
 * and a popular-institutions INI from the working directory. The tests check what the model loads
 * and how a missing or incomplete file ends. The last test drives the signup agent's accounts
 * notification with and without a model set.
 */
using System;
using System.IO;
using System.Linq;
using OLB_Center.WPF.Model;
using OLB_Center.WPF.Model.FIDIRParser;
using OLB_Center.WPF.Model.Signup;
using OLB_Center.WPF.ViewModel.Signup;
using Xunit;

public class SignupModelTests
{
    private const string Accounts = "<QBAccounts><Account Name='Savings' Type='Bank' /><Account Name='visa' Type='Credit Card' />"
                                  + "<Account Name='checking' Type='Bank' /></QBAccounts>";

    private static string BinDir
    {
        get { return Path.GetDirectoryName(typeof(SignupModel).Assembly.Location); }
    }

    [Fact]
    public void MockSignupManagerLoadsTheShippedDirectoryAndPopularList()
    {
        SignupModel model = new MockSignupManager().GetSignupModel();

        // The setup proxy reports the directory path beside the test assembly.
        Assert.Equal(Path.Combine(BinDir, "FIDIR.txt"), model.SetupProxy.GetFIDirPath());
        Assert.NotNull(model.CCSignUp);
        Assert.NotNull(model.CCDownload);
        IFIRecord harbor = FIListFileImpl.FIListFileImplStatic.FIRecordList["Harbor Trust Bank"];
        Assert.True(harbor.IsPopularFi && harbor.IsActiveFi);
        Assert.False(FIListFileImpl.FIListFileImplStatic.FIRecordList["Summit Card Services"].IsPopularFi);

        // Setting SelectedFIName looks up the record by name, giving the same instance held in the
        // static list, or null for an unknown name.
        model.SelectedFIName = "Harbor Trust Bank";
        Assert.Same(harbor, model.SelectedFIRecord);
        model.SelectedFIName = "No Such Bank";
        Assert.Null(model.SelectedFIRecord);
    }

    [Fact]
    public void AMissingDirectoryEndsInParserExceptionWithItsCode()
    {
        string fidir = Path.Combine(BinDir, "FIDIR.txt");
        // The shipped file is moved aside and restored in finally, because other tests read it
        // from the same place.
        File.Move(fidir, fidir + ".away");
        try
        {
            FIDIRParserException e = Assert.Throws<FIDIRParserException>(() => new MockSignupManager().GetSignupModel());
            Assert.Equal((int)enumFIDIRReturnType.kFIDIRFileNotFound, e.ErrorCode);
            // The message begins with the file-not-found text and is followed by a details part.
            Assert.StartsWith(StringResources.eMsgFIDIRFileNotFound, e.Message);
        }
        finally
        {
            File.Move(fidir + ".away", fidir);
        }
    }

    [Fact]
    public void AMissingPopularListEndsInIniFileInvalidWithCategoryDetail()
    {
        string working = Environment.CurrentDirectory;
        // An empty temp folder as the working directory makes the INI lookup fail, while the
        // directory file is still found beside the assembly.
        Environment.CurrentDirectory = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;
        try
        {
            FIDIRParserException e = Assert.Throws<FIDIRParserException>(() => new MockSignupManager().GetSignupModel());
            Assert.Equal((int)enumFIDIRReturnType.kINIFileInvalid, e.ErrorCode);
            Assert.Equal(StringResources.eMsgINIFileInvalid + "\nDetails : " + StringResources.eMsgINICategoryNotFound, e.Message);
        }
        finally
        {
            Environment.CurrentDirectory = working;
        }
    }

    [Theory]
    [InlineData("[PopularFIs]\n", enumHelperFIDIRReturnType.kINIKeyNotFound)]
    [InlineData("[PopularFIs]\nHarbor Trust Bank=\n", enumHelperFIDIRReturnType.kINIValueNotFound)]
    public void AnIncompletePopularListNamesWhatIsMissing(string ini, enumHelperFIDIRReturnType expected)
    {
        string iniFile = Path.GetTempFileName();
        File.WriteAllText(iniFile, ini);
        // Constructed directly, the model throws a plain Exception with the codes as decimal text,
        // INI invalid in the outer message and the missing key or value in the inner one, the same
        // layout the exception handler reads.
        Exception e = Assert.Throws<Exception>(() => new SignupModel(Path.Combine(BinDir, "FIDIR.txt"), iniFile));
        Assert.Equal(((int)enumFIDIRReturnType.kINIFileInvalid).ToString(), e.Message);
        Assert.Equal(((int)expected).ToString(), e.InnerException.Message);
    }

    [Fact]
    public void HostAccountsListComesBackSortedOnceAModelIsSet()
    {
        // The first notification arrives with no model set and does not throw; the model built
        // after it starts with no accounts.
        SignUpAgent.Instance.SignupModel = null;
        SignUpAgent.Instance.HandleNotification(Accounts);

        SignupModel model = new MockSignupManager().GetSignupModel();
        Assert.Empty(model.QBListOfAccounts);
        SignUpAgent.Instance.SignupModel = model;
        SignUpAgent.Instance.HandleNotification(Accounts);

        // Names sort ignoring case (checking, Savings, visa), and each type stays with its name.
        Assert.Equal(new[] { "checking", "Savings", "visa" }, model.QBListOfAccounts.Select(a => a.AccntName));
        Assert.Equal(new[] { "Bank", "Bank", "Credit Card" }, model.QBListOfAccounts.Select(a => a.AccountType));
    }
}
