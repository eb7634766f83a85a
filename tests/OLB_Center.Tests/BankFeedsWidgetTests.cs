/*
 * Checks how the helper launches the refresh and status widgets. A widget either goes to the host
 * as a plugin command, which is traced on standard error, or opens as a URL in an external
 * browser. Each test first clears the error map and the stored refresh reply, because both live on
 * singletons shared by all tests. In these tests the external path appears when the bank id is
 * listed in ExternalBrowserBIDs and a status or refresh notification has left one of certain error
 * codes.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Web;
using OLB_Center;
using OLB_Center.WPF.Model;
using OLB_Center.WPF.Model.OLBCenter;
using OLB_Center.WPF.Utils;
using Xunit;

public class BankFeedsWidgetTests : BankFeedsTestBase
{
    private const string Bid = "10001";
    /// <summary>
    /// The prefixes of the two trace lines that tell the launch paths apart.
    /// </summary>
    private const string EmbeddedLaunch = "host command: qbw:launch_appshell_plugin?pluginid=RefreshConnection&plugincontext=";
    private const string ExternalLaunch = "LaunchFdpWidgetInExternalBrowser: opening ";

    public BankFeedsWidgetTests(BankFeedsFixture fixture) : base(fixture)
    {
        OLBCenterAgent.Instance.isErrorPresent.Clear();
        BankFeedsWidgetResponseManager.GetInstance.ClearRefreshWidgetResponse();
    }

    /// <summary>
    /// Account ids in external URLs are Base64 of their UTF-8 bytes, while the embedded URL carries
    /// the raw id.
    /// </summary>
    private static string Base64(string text)
    {
        return Convert.ToBase64String(Encoding.UTF8.GetBytes(text));
    }

    [Fact]
    public void RefreshWidgetLaunchesEmbeddedForTheStoredAccount()
    {
        Helper.AddAccount(Account(1, "1234"));
        Helper.AcquireTransactionsRequest(1);
        string fdpAccountId = Helper.GetFdpAccountIdsForQbdtCoA(1);

        string trace = Traced(() => Helper.LaunchRefreshWidget(1, Bid));

        // The start date equals the last seeded transaction date for 1234, and the whole URL is
        // URL-encoded inside the plugin context JSON.
        string url = RefreshUrl + "?providerId=&accountIds=" + fdpAccountId + "&startDate=2026-11-09&supportEmbeddedBrowser=true";
        Assert.Contains(EmbeddedLaunch + "{\"URL\":\"" + HttpUtility.UrlEncode(url) + "\"}", trace);
        Assert.DoesNotContain(ExternalLaunch, trace);
    }

    [Fact]
    public void AnUnknownAccountLaunchesNothingAndInExpressModeTellsTheUser()
    {
        // Record 7 was never added, so no host command is traced; in express mode the same miss
        // reaches a message box, which shows in the stack trace.
        Assert.DoesNotContain("host command", Traced(() => Helper.LaunchRefreshWidget(7, Bid)));

        Set("OLB_EXPRESS_MODE", "1");
        Exception shown = Record.Exception(() => Helper.LaunchRefreshWidget(7, Bid));
        Assert.Contains("MessageBox.Show", shown.StackTrace);
    }

    [Fact]
    public void InDualModeACredentialErrorFromTheStatusWidgetGoesToTheExternalBrowser()
    {
        Config("ExternalBrowserBIDs", "20002," + Bid);
        // The host start has to run first so that notifications reach the library; no accounts are
        // needed, so the list is empty.
        RunHostEntry("<QBAccounts />");
        // Status code 108 stored for masked number 1234 sends this launch outside, and no embedded
        // command is issued at all.
        AgentOLBCenter.GetInstance.HandleNotification("StatusConnection", "{\"accounts\":[{\"accountNumberMasked\":\"1234\",\"statusCode\":\"108\"}]}");

        string trace = Traced(() => Helper.LaunchRefreshWidgetEx(Bid, "fdp-1", "2026-11-01", "1234", "Harbor Trust Bank"));

        Assert.DoesNotContain("host command", trace);
        Assert.Contains(ExternalLaunch + RefreshUrl + "?providerId=&accountIds=" + Base64("fdp-1") + "&startDate=2026-11-01&supportEmbeddedBrowser=False", trace);
    }

    [Fact]
    public void InDualModeACredentialErrorInTheRefreshReplyGoesToTheExternalBrowser()
    {
        Config("ExternalBrowserBIDs", Bid);
        RunHostEntry("<QBAccounts />");
        AgentOLBCenter.GetInstance.HandleNotification("RefreshConnection", "{\"connectionStatus\":\"ERROR\",\"detail\":{\"code\":\"FDP-187\"}}");

        string trace = Traced(() => Helper.LaunchRefreshWidgetEx(Bid, "fdp-1", "", "1234", "Harbor Trust Bank", "cred-1", "prov-1"));

        // Here both launches appear: the embedded command, then the external URL, which also
        // carries the provider id and credentialSetIds.
        Assert.Contains(EmbeddedLaunch, trace);
        Assert.Contains(ExternalLaunch + RefreshUrl + "?providerId=prov-1&accountIds=" + Base64("fdp-1") + "&credentialSetIds=cred-1&supportEmbeddedBrowser=False", trace);

        // A different detail code, and then a reply with no detail, both keep the launch embedded
        // only.
        AgentOLBCenter.GetInstance.HandleNotification("RefreshConnection", "{\"connectionStatus\":\"ERROR\",\"detail\":{\"code\":\"FDP-999\"}}");
        Assert.DoesNotContain(ExternalLaunch, Traced(() => Helper.LaunchRefreshWidgetEx(Bid, "fdp-1", "", "1234")));

        AgentOLBCenter.GetInstance.HandleNotification("RefreshConnection", "{\"connectionStatus\":\"ERROR\"}");
        Assert.DoesNotContain(ExternalLaunch, Traced(() => Helper.LaunchRefreshWidgetEx(Bid, "fdp-1", "", "1234")));
    }

    [Fact]
    public void ThroughTheComposableAPIsAnErrorCodeOfTheListGoesToTheExternalBrowser()
    {
        Config("ExternalBrowserBIDs", Bid);
        Config("IDXComposableAPIs", "true");
        RunHostEntry("<QBAccounts />");
        // With composable APIs on, the reply puts status and Code at the top level instead of
        // connectionStatus and detail.code.
        AgentOLBCenter.GetInstance.HandleNotification("RefreshConnection", "{\"status\":\"ERROR\",\"Code\":\"FDP-350\",\"Message\":\"Sign in again\"}");

        string trace = Traced(() => Helper.LaunchRefreshWidgetEx(Bid, "fdp-1", "", "1234"));

        // The two launches differ in launchContext: the URL-encoded embedded one carries
        // QBDT_BnkFeedHlp_Web, and the external one QBDT_BnkFeedHlpExt_Web.
        Assert.Contains(HttpUtility.UrlEncode("&bIDXComposableAPIs=true&launchContext=QBDT_BnkFeedHlp_Web"), trace);
        Assert.Contains(ExternalLaunch + RefreshUrl + "?providerId=&accountIds=" + Base64("fdp-1")
                        + "&bIDXComposableAPIs=true&launchContext=QBDT_BnkFeedHlpExt_Web&supportEmbeddedBrowser=False", trace);
    }

    [Fact]
    public void StatusWidgetIsHandedToTheHost()
    {
        Assert.Contains("host command: qbw:launch_appshell_plugin?pluginid=StatusConnection&plugincontext={\"URL\":\""
                        + HttpUtility.UrlEncode(StatusUrl) + "\"}", Traced(() => Helper.LaunchStatusWidget()));
    }

    [Fact]
    public void PreChecksNeedSignInAndTheSetupFlowAMasterAdmin()
    {
        // Signed in with no master admin set, the first form of the pre-checks passes.
        Assert.True(Helper.performIdxPreChecks(true));
        Set("OLB_MASTER_ADMIN", "1");
        Assert.True(Helper.checkIfUserIsMMA());
        // With master admin set, the setup-flow form gives whatever the internet check gives.
        Assert.Equal(Helper.IsInternetConnectionAvailable(), Helper.performIdxPreChecks(false, true));

        Set("OLB_MASTER_ADMIN", null);
        // Without master admin the check reaches a message box, and without a token the pre-checks
        // fail.
        Assert.Contains("MessageBox.Show", Record.Exception(() => Helper.checkIfUserIsMMA()).StackTrace);
        Set("OLB_SIGNIN_TOKEN", null);
        Assert.False(Helper.performIdxPreChecks(true));
    }
}
