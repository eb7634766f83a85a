/*
 * Exercises the bank-feeds service helper against the local service that the fixture starts. The
 * base class signs each test in under a new realm id, which is why counts such as three accounts
 * for the realm hold within a single test. The tests add accounts and read them back in several
 * shapes, acquire and mark seeded transactions, and unlink and delete. They also check how a
 * missing sign-in, an unreachable endpoint and express mode change the helper's results and its
 * recorded status.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using OLB_Center.WPF.Utils;
using OLB_Center.WPF.ViewModel.Signup;
using Xunit;

public class BankFeedsServiceHelperTests : BankFeedsTestBase
{
    public BankFeedsServiceHelperTests(BankFeedsFixture fixture) : base(fixture)
    {
    }

    /// <summary>
    /// Wraps the ref-output overload and fails the test unless the lookup reports success; the code
    /// and body outputs are ignored here.
    /// </summary>
    private GetAccountResponse GetAccount(int recId)
    {
        GetAccountResponse account = null;
        int code = 0;
        string body = null;
        Assert.True(Helper.GetAccountForQbdtCoA(recId, ref account, ref code, ref body));
        return account;
    }

    /// <summary>
    /// Returns the helper's unmatched-transaction count for the record number and discards the
    /// response object.
    /// </summary>
    private int Unmatched(int recId)
    {
        TransactionCountResponse count = null;
        return Helper.GetUnmacthedTransactionCount(recId, ref count);
    }

    /// <summary>
    /// Polls up to 100 times at 50 ms, about five seconds, for work fired on other threads, then
    /// asserts once more so a timeout fails with the condition still false.
    /// </summary>
    private static void WaitFor(Func<bool> condition)
    {
        for (int i = 0; i < 100 && !condition(); i++)
        {
            Thread.Sleep(50);
        }
        Assert.True(condition());
    }

    [Fact]
    public void AccountsAreAddedAndReadBack()
    {
        FDPResponseAccount added = Helper.AddAccount(Account(1, "1234"));
        Assert.Equal("1", added.coaRecNum);
        Assert.Equal("SUCCESS", added.status);
        // The intuit_tid response header must be exactly 32 lowercase hex digits.
        Assert.Matches("^[0-9a-f]{32}$", Helper.ResponseHeaders["intuit_tid"]);
        Assert.Equal(new[] { "2", "3" }, Helper.AddAccounts(new List<FDPAccount> { Account(2, "9876", "Credit Card"), Account(3, "5555") })
                                                .Select(r => r.coaRecNum));

        GetAccountResponse first = GetAccount(1);
        Assert.Equal("Harbor Trust Bank", first.bankName);
        Assert.Equal(Environment.GetEnvironmentVariable("OLB_REALM_ID"), first.realmId);
        Assert.Equal("US", first.country);
        Assert.Equal(first.fdpAccountId, Helper.GetFdpAccountIdsForQbdtCoA(1));
        // The realm argument plays no part in the lookup: "ignored" here and "" later both return
        // this test's realm's accounts.
        Assert.Equal(3, Helper.GetFdpAccountIdsForARealm("ignored").Count);
        // The int overload returns raw JSON text rather than a response object.
        Assert.Equal("9876", JObject.Parse(Helper.GetAccountForQbdtCoA(2))["maskedAccountNum"]);
        Assert.Equal(3, JArray.Parse(Helper.GetAllAccountsForRealm()).Count);

        IDXAccount idx = null;
        Assert.True(Helper.GetIDXAccount(GetAccount(2).fdpAccountId, ref idx));
        Assert.Equal("CREDIT", idx.accountCategory);
        // The stored balance string "100.50" reads back as the number 100.5, and the Credit Card
        // type as category CREDIT.
        Assert.Equal(100.5, idx.currentBalance);
    }

    [Fact]
    public void TransactionsAreAcquiredCountedAndMarked()
    {
        Helper.AddAccounts(new List<FDPAccount> { Account(1, "1234"), Account(2, "9876") });

        Helper.AcquireTransactionsRequest(1);
        // The seed holds three transactions for masked number 1234 and one for 9876, so acquiring
        // for record 1 alone leaves record 2 at zero.
        Assert.Equal(3, Unmatched(1));
        Assert.Equal(0, Unmatched(2));
        JArray transactions = JArray.Parse(Helper.GetTransactionsRequest(1, 10001));
        Assert.Equal(new[] { "Coffee", "Payroll", "Groceries" }, transactions.Select(t => (string)t["description"]));

        // Setting status 1 on the first transaction drops record 1's unmatched count from three to
        // two.
        string marked = JsonConvert.SerializeObject(new[] { new SetFDPTransactionStatusInput((string)transactions[0]["transactionId"], 1) });
        Assert.Single(JArray.Parse(Helper.SetFdpTransactionStatus(marked)));
        Assert.Equal(2, Unmatched(1));

        // Fired from instances of their own, whose threads would otherwise share this one's status.
        new BankFeedsServiceHelper().FireAcquireTransactionsRequest();
        // The fired request also reaches record 2, which gains its one seeded transaction; WaitFor
        // covers the delay of the other thread.
        WaitFor(() => Unmatched(2) == 1);

        // Only coaRecNum and balance are sent, and the stored balance for record 1 becomes 250.00.
        Helper.AcquireAccountsRequest(JsonConvert.SerializeObject(new[] { new FDPAccount { coaRecNum = "1", balance = "250.00" } }));
        Assert.Equal("250.00", GetAccount(1).balance);
        string modified = GetAccount(2).lastModifiedDate;
        // The short sleep lets a later modified date differ from the one just read.
        Thread.Sleep(20);
        new BankFeedsServiceHelper().FireAcquireAccountsRequest();
        WaitFor(() => GetAccount(2).lastModifiedDate != modified);
    }

    [Fact]
    public void UnlinkedAndDeletedAccountsAreGone()
    {
        Helper.AddAccounts(new List<FDPAccount> { Account(1, "1234"), Account(2, "9876") });
        string status = null;

        Assert.True(Helper.UnlinkIDXAccount(GetAccount(2).fdpAccountId, ref status));
        Assert.Equal("disabled", status);
        // After the unlink, record 2's id drops out of the realm's list and only record 1's
        // remains.
        Assert.Equal(new[] { GetAccount(1).fdpAccountId }, Helper.GetFdpAccountIdsForARealm(""));

        Assert.True(Helper.DeleteCOAAndTransactiobsFromOnlineDB(1));
        // A second delete of the same record returns false.
        Assert.False(Helper.DeleteCOAAndTransactiobsFromOnlineDB(1));
        GetAccountResponse account = null;
        int code = 0;
        string body = null;
        Assert.False(Helper.GetAccountForQbdtCoA(1, ref account, ref code, ref body));
        // A missing account gives false, code 404 and the service's message in the body, and the
        // id lookup then gives null.
        Assert.Equal(404, code);
        Assert.Contains("Account does not exist", body);
        Assert.Null(Helper.GetFdpAccountIdsForQbdtCoA(1));
    }

    [Fact]
    public void WithoutSignInTheServiceRefusesAndTransactionsAreEmpty()
    {
        Set("OLB_SIGNIN_TOKEN", null);

        // Without a token the add reports status "0", the helper keeps 401 as its last network
        // status, and the transaction read falls back to an empty JSON array.
        Assert.Equal("0", Helper.AddAccount(Account(1, "1234")).status);
        Assert.Equal(401, Helper.NetworkCallStatus);
        Assert.Equal("[]", Helper.GetTransactionsRequest(1, 10001));
    }

    [Fact]
    public void WithNoServiceTheStatusIsServiceUnavailable()
    {
        // A port just freed has no listener, so the call cannot connect; the helper returns an
        // empty list and records 503.
        Config("BankFeedsServiceEndpoint", "http://127.0.0.1:" + BankFeedsFixture.FreePort());

        Assert.Empty(Helper.GetFdpAccountIdsForARealm(""));
        Assert.Equal(503, Helper.NetworkCallStatus);
    }

    [Fact]
    public void InExpressModeTheChecksAreNotSuppressed()
    {
        Set("OLB_EXPRESS_MODE", "1");
        Helper.AddAccount(Account(1, "1234"));
        Helper.AcquireTransactionsRequest(1);
        Assert.Equal(3, JArray.Parse(Helper.GetTransactionsRequest(1, 10001)).Count);

        // In express mode the same missing sign-in gives an empty string instead of "[]", and the
        // trace shows the exception raised when a Windows Forms dialog could not be initialized.
        Set("OLB_SIGNIN_TOKEN", null);
        string trace = Traced(() => Assert.Equal(string.Empty, Helper.GetTransactionsRequest(1, 10001)));
        Assert.Contains("Exception while calling SendGetTransactionRequest API: The type initializer for 'System.Windows.Forms", trace);
    }
}
