/*
 * Covers the host bridges that read signed-in state from environment variables: the IDS bridge,
 * the master-admin check, the preference proxy and the INI handler. The IDS bridge fetches an XML
 * reply for the realm through a URL template unless it is handed one. SignIn sets the token and
 * realm together, and the test that sets OLB_MASTER_ADMIN clears it again, because environment
 * variables outlive a test.
 */
using System;
using System.IO;
using OLB_Center.WPF.Model.Bridges;
using OLB_Center.WPF.Model.QBNativeProxy;
using OLB_Center.WPF.Model.Signup;
using Xunit;

public class HostBridgeTests
{
    /// <summary>
    /// A1 is subscribed with no card number, A2 is subscribed with a card, and A3 is not
    /// subscribed, so the card list holds only 4111.
    /// </summary>
    private const string Reply = "<IntuitResponse><Accounts>"
        + "<Account><AccountId>A1</AccountId><SubscribedToApp>true</SubscribedToApp></Account>"
        + "<Account><AccountId>A2</AccountId><CCNumber>4111</CCNumber><SubscribedToApp>true</SubscribedToApp></Account>"
        + "<Account><AccountId>A3</AccountId><CCNumber>5500</CCNumber><SubscribedToApp>false</SubscribedToApp></Account>"
        + "</Accounts></IntuitResponse>";

    /// <summary>
    /// Writes the reply to a new folder as ids_9130.xml and returns a file URL template that leads
    /// to that file when the realm is 9130.
    /// </summary>
    private static string ReplyUrl()
    {
        string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        File.WriteAllText(Path.Combine(folder, "ids_9130.xml"), Reply);
        return "file://" + folder + "/ids_{0}.xml";
    }

    private static void SignIn(string token, string realmId)
    {
        Environment.SetEnvironmentVariable("OLB_SIGNIN_TOKEN", token);
        Environment.SetEnvironmentVariable("OLB_REALM_ID", realmId);
    }

    [Fact]
    public void IDSBridgeReadsTheReplyFetchedForTheRealm()
    {
        SignIn("token", "9130");
        IDSBridge bridge = new IDSBridge(ReplyUrl(), null);

        // With a token set, the dialog status is true.
        Assert.True(bridge.IAMDialogStatus);
        Assert.Equal(new[] { "A1", "A2" }, bridge.GetAccIDsSubscribedToApp());
        Assert.Equal(new[] { "A3" }, bridge.GetAccIDsNotsubscribedToApp());
        Assert.Equal(new[] { "4111" }, bridge.GetCCNumsSubscribedToApp());
    }

    [Fact]
    public void IDSBridgeTakesAGivenReplyWithoutFetching()
    {
        SignIn(null, null);
        // A supplied reply is parsed directly without fetching, and text that is not XML yields no
        // ids rather than an exception.
        Assert.Equal(new[] { "A1", "A2" }, new IDSBridge("unused", Reply).GetAccIDsSubscribedToApp());
        Assert.Empty(new IDSBridge("unused", "not xml").GetAccIDsSubscribedToApp());
    }

    [Fact]
    public void ADeclinedSignInAndAMissingRealmGiveNoIds()
    {
        // Without a token the status is false and no ids come back; without a realm the status
        // stays true but the fetch finds nothing.
        SignIn(null, "9130");
        IDSBridge declined = new IDSBridge(ReplyUrl(), null);
        Assert.False(declined.IAMDialogStatus);
        Assert.Empty(declined.GetAccIDsSubscribedToApp());

        SignIn("token", null);
        IDSBridge noRealm = new IDSBridge(ReplyUrl(), null);
        Assert.True(noRealm.IAMDialogStatus);
        Assert.Empty(noRealm.GetAccIDsNotsubscribedToApp());
    }

    [Fact]
    public void MasterAdminIsAskedForTheCompanysRealm()
    {
        SignIn("token", "9130");
        Environment.SetEnvironmentVariable("OLB_MASTER_ADMIN", "1");
        string realmId = string.Empty;
        // An empty realm passed in is filled with the company's realm, while a different realm
        // passed in returns false.
        Assert.True(FeatureBridgeProxy.IsUserMasterAdminOfRealm(ref realmId));
        Assert.Equal("9130", realmId);

        realmId = "777";
        Assert.False(FeatureBridgeProxy.IsUserMasterAdminOfRealm(ref realmId));
        Environment.SetEnvironmentVariable("OLB_MASTER_ADMIN", null);
    }

    [Fact]
    public void DBPrefProxyReadsBackWhatItWrote()
    {
        // A key never written reads as an empty string, and a second write replaces the first
        // value.
        Assert.Equal(string.Empty, DBPrefProxy.ReadPreferencesFromQB("NeverWritten", false));
        Assert.True(DBPrefProxy.WritePreferencesToQB("LastBank", "Harbor Trust Bank", false));
        Assert.True(DBPrefProxy.WritePreferencesToQB("LastBank", "Summit National Bank", false));
        Assert.Equal("Summit National Bank", DBPrefProxy.ReadPreferencesFromQB("LastBank", false));
    }

    [Fact]
    public void INIFileHandlerListsReadsAndWrites()
    {
        string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".ini");
        INIFileHandler ini = new INIFileHandler(file);
        // A path with nothing written to it yet lists no categories.
        Assert.Empty(ini.GetCategories());

        ini.SetDatFileString("Banks", "Harbor", "harbor.png");
        ini.SetDatFileString("Banks", "Summit", "summit.png");
        ini.SetDatFileString("Empty", "Key", "x");
        // Rewriting an existing key replaces its value without adding a key, so Banks still lists
        // two keys.
        ini.SetDatFileString("Banks", "Harbor", "new.png");

        Assert.Equal(new[] { "Banks", "Empty" }, ini.GetCategories());
        Assert.Equal(new[] { "Harbor", "Summit" }, ini.GetKeys("Banks"));
        Assert.Empty(ini.GetKeys("Missing"));
        Assert.Equal("new.png", ini.GetDatFileString("Banks", "Harbor", "default"));
        // A missing key gives the default passed in, and a missing category gives an empty key
        // list.
        Assert.Equal("default", ini.GetDatFileString("Banks", "Missing", "default"));
    }
}
