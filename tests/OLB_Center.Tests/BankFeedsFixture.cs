using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using BankFeedsServiceStandIn;
using OLB_Center;
using OLB_Center.WPF.Utils;
using OLB_Center.WPF.ViewModel.Signup;

/// <summary>
/// Starts the bank-feeds service stand-in on a free loopback port, with two accounts' seed
/// transactions.
/// </summary>
public sealed class BankFeedsFixture : IDisposable
{
    public const string Seed = "{ \"1234\": [ { \"date\": \"2026-11-02\", \"amount\": -12.5, \"description\": \"Coffee\" },"
                             + " { \"date\": \"2026-11-05\", \"amount\": 2400, \"description\": \"Payroll\" },"
                             + " { \"date\": \"2026-11-09\", \"amount\": -80, \"description\": \"Groceries\" } ],"
                             + " \"9876\": [ { \"date\": \"2026-11-03\", \"amount\": -45, \"description\": \"Fuel\" } ] }";

    private readonly BankFeedsService _service;

    public BankFeedsFixture()
    {
        string seedFile = Path.GetTempFileName();
        File.WriteAllText(seedFile, Seed);
        ServiceUrl = "http://127.0.0.1:" + FreePort();
        _service = new BankFeedsService(ServiceUrl + "/", seedFile);
        _service.Start();
    }

    public string ServiceUrl { get; }

    public static int FreePort()
    {
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    public void Dispose()
    {
        _service.Dispose();
    }
}

/// <summary>
/// Each test runs signed in, as a member of a realm of its own, against the stand-in service.
/// </summary>
public abstract class BankFeedsTestBase : Xunit.IClassFixture<BankFeedsFixture>
{
    public const string RefreshUrl = "https://widgets.example/refresh";
    public const string StatusUrl = "https://widgets.example/status";

    protected BankFeedsTestBase(BankFeedsFixture fixture)
    {
        Set("OLB_SIGNIN_TOKEN", "token-1");
        Set("OLB_SIGNIN_USER", "owner@example.com");
        Set("OLB_REALM_ID", Guid.NewGuid().ToString("N"));
        Set("OLB_PART_OF_REALM", "1");
        Set("OLB_MASTER_ADMIN", null);
        Set("OLB_EXPRESS_MODE", null);
        Config("BankFeedsServiceEndpoint", fixture.ServiceUrl);
        Config("FDPRefreshConnectionUrl", RefreshUrl);
        Config("FDPStatusConnectionUrl", StatusUrl);
        Config("ExternalBrowserBIDs", null);
        Config("IDXComposableAPIs", null);
        Config("EWCDiscoWarningKBLink", "https://help.example/kb/42");
        Helper = new BankFeedsServiceHelper();
    }

    protected BankFeedsServiceHelper Helper { get; }

    protected static void Set(string name, string value)
    {
        Environment.SetEnvironmentVariable(name, value);
    }

    protected static void Config(string key, string value)
    {
        Set("OLB_CONFIG_" + ReadDceConfig.DCE_FDPWORKFLOW_KEY + "_" + key, value);
    }

    protected static FDPAccount Account(int recId, string maskedAccountNum, string accountType = "Checking")
    {
        return new FDPAccount
        {
            coaRecNum = recId.ToString(), bankName = "Harbor Trust Bank", balance = "100.50", accountType = accountType,
            providerId = "prov-1", bankId = "10001", maskedAccountNum = maskedAccountNum, credentialSetId = "cred-1",
            lastTransactionDate = ""
        };
    }

    /// <summary>
    /// What the action traced: the commands handed to the host and the library's own lines.
    /// </summary>
    protected static string Traced(Action action)
    {
        TextWriter stderr = Console.Error;
        StringWriter trace = new StringWriter();
        Console.SetError(trace);
        try
        {
            action();
        }
        finally
        {
            Console.SetError(stderr);
        }
        return trace.ToString();
    }

    /// <summary>
    /// The host's start, whose window part cannot run here, so that notifications reach the library.
    /// </summary>
    protected static void RunHostEntry(string accountsXml)
    {
        try
        {
            AgentOLBCenter.GetInstance.RunOLB_Center("Signup", accountsXml, 0);
        }
        catch (TypeInitializationException)
        {
            // The error box has no display to open on.
        }
    }
}
