// Plays the host's part: starts the library with the company's accounts list, hands it a new
// accounts list and the widgets' replies, then asks it to show an error.
using System;
using OLB_Center;
using OLB_Center.WPF.Model;
using OLB_Center.WPF.Model.OLBCenter;

static class Program
{
    [STAThread]
    static void Main()
    {
        AgentOLBCenter agent = AgentOLBCenter.GetInstance;

        // The schema is not read here; the XML's two Account elements become the sign-up model's
        // sorted accounts list, and the zero handle is the sign-up window's owner.
        IntPtr window = agent.RunOLB_Center("Signup",
            "<QBAccounts><Account Name='Savings' Type='Bank' /><Account Name='Checking' Type='Bank' /></QBAccounts>", 0);
        Console.WriteLine("RunOLB_Center: sign-up window handle " + window);

        // Routed by whether the schema names a connection type; any other name falls to the
        // sign-up agent as an accounts list.
        agent.HandleNotification("Accounts", "<QBAccounts><Account Name='Visa' Type='Credit Card' /></QBAccounts>");
        Console.WriteLine("HandleNotification: new accounts list handed to the sign-up model");

        // Stored unparsed as the refresh reply, replacing any earlier one.
        agent.HandleNotification("RefreshConnection", "{\"connectionStatus\":\"ERROR\",\"detail\":{\"code\":\"FDP-108\"}}");
        Console.WriteLine("HandleNotification: refresh reply kept: " + BankFeedsWidgetResponseManager.GetInstance.GetWidgetConnectionResponse());

        // Maps masked number to status code, so xx1234 gets "108"; a later reply without a status
        // code removes it.
        agent.HandleNotification("StatusConnection", "{\"accounts\":[{\"accountNumberMasked\":\"xx1234\",\"statusCode\":\"108\"}]}");
        foreach (var error in OLBCenterAgent.Instance.isErrorPresent)
        {
            Console.WriteLine("HandleNotification: status reply: account " + error.Key + " has error " + error.Value);
        }

        agent.DisplayError("The host could not reach the bank-feeds service.");
        Console.WriteLine("DisplayError: shown");
    }
}
