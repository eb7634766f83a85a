/*
 * Tests an account type filter's matching, the What's Next view model's display lines and command
 * routing, and that the logger factory returns one shared logger with the expected errors table
 * id.
 */
using System;
using System.Windows.Input;
using OLB_Center.WPF.Model.QuickBaseLogger;
using OLB_Center.WPF.Resources;
using OLB_Center.WPF.ViewModel.OLBCenter;
using OLB_Center.WPF.ViewModel.Signup;
using Xunit;

public class ViewModelTests
{
    [Theory]
    [InlineData("Cash", " Checking ", true)]
    [InlineData("Cash", "bank account", false)]
    [InlineData("Credit", "Credit Card", true)]
    [InlineData("Loan", "Long Term Loan", true)]
    [InlineData("cash", "Anything", true)]
    public void AccountTypeFilterMatchesByItsRules(string filter, string qbAccountType, bool matches)
    {
        // Each row gives the filter text, the account type it is tested against and the expected
        // result; the filter Cash accepts the padded " Checking " but rejects "bank account".
        Assert.Equal(matches, new OLBBankAccountType { AccountType = filter }.AccountTypeMatches(qbAccountType));
    }

    [Fact]
    public void WhatsNextShowsItsLinesAndHandsItsCommandsOn()
    {
        WhatsNextViewModel viewModel = new WhatsNextViewModel();

        // The first line is expected in upper case, while the third is expected exactly as the
        // resource holds it.
        Assert.Equal(DisplayStringResources.Common_WhatsNext_Ln1.ToUpper(), viewModel.WhatsNextLn1);
        Assert.Equal(DisplayStringResources.Common_WhatsNext_Ln3, viewModel.WhatsNextLn3);
        AssertReachesMessageBox(viewModel.GotoChooseFICommand, "OnGotoChooseFICommandExecuted");
        AssertReachesMessageBox(viewModel.GotoBankingCenterCommand, "OnGotoBankingCenterCommandExecuted");
    }

    /// <summary>
    /// With no display the message box throws, which shows the command ran its handler.
    /// </summary>
    private static void AssertReachesMessageBox(ICommand command, string handler)
    {
        Exception e = Record.Exception(() => command.Execute(null));
        // Both names must appear in the trace, so the throw is tied to this command's own handler
        // reaching the message box.
        Assert.Contains("MessageBox.Show", e.StackTrace);
        Assert.Contains(handler, e.StackTrace);
    }

    [Fact]
    public void QuickBaseLoggerIsOneSharedConfiguredLogger()
    {
        QuickBaseLogger logger = QuickBaseLoggerFactory.GetQuickBaseLogger();

        // A second call must return the very same instance, not a new logger.
        Assert.Same(logger, QuickBaseLoggerFactory.GetQuickBaseLogger());
        Assert.Equal("YOUR_ERRORS_TABLE_ID", logger.OLBErrorsTableId);
    }
}
