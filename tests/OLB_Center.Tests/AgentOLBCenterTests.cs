/*
 * Drives the agent singleton through one host start and three notifications, and checks that each
 * kind reaches its own part: accounts go to the signup model, the refresh reply to the widget
 * response manager, and status codes to the error map. The start reaches a message box and throws,
 * so the exception is recorded and only its stack trace is checked.
 */
using System;
using System.Linq;
using OLB_Center;
using OLB_Center.WPF.Model;
using OLB_Center.WPF.Model.OLBCenter;
using Xunit;

public class AgentOLBCenterTests
{
    [Fact]
    public void RunSetsUpTheSignupModelAndNotificationsReachTheirParts()
    {
        Exception shown = Record.Exception(() => AgentOLBCenter.GetInstance.RunOLB_Center(
            "Signup", "<QBAccounts><Account Name='Savings' Type='Bank' /><Account Name='Checking' Type='Bank' /></QBAccounts>", 0));
        Assert.Contains("MessageBox.Show", shown.StackTrace);
        // Names come back sorted, Checking before Savings, although the XML lists Savings first.
        Assert.Equal(new[] { "Checking", "Savings" }, SignUpAgent.Instance.SignupModel.QBListOfAccounts.Select(a => a.AccntName));

        AgentOLBCenter.GetInstance.HandleNotification("Accounts", "<QBAccounts><Account Name='Visa' Type='Credit Card' /></QBAccounts>");
        AgentOLBCenter.GetInstance.HandleNotification("RefreshConnection", "{\"connectionStatus\":\"SUCCESS\"}");
        AgentOLBCenter.GetInstance.HandleNotification("StatusConnection",
            "{\"accounts\":[{\"accountNumberMasked\":\"xx1234\",\"statusCode\":\"108\"},{\"accountNumberMasked\":\"xx9876\"}]}");

        Assert.Equal("Visa", SignUpAgent.Instance.SignupModel.QBListOfAccounts.Single().AccntName);
        Assert.Equal("{\"connectionStatus\":\"SUCCESS\"}", BankFeedsWidgetResponseManager.GetInstance.GetWidgetConnectionResponse());
        Assert.Equal("108", OLBCenterAgent.Instance.isErrorPresent["xx1234"]);
        // An account sent without a statusCode gets no entry in the map.
        Assert.False(OLBCenterAgent.Instance.isErrorPresent.ContainsKey("xx9876"));
        Assert.Equal(0, AgentOLBCenter.GetInstance.HandleNotification("Accounts", "<QBAccounts />"));
    }
}
