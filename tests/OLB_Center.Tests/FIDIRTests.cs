/*
 * Loads small directory files from temp paths and checks the parser's return codes. The header
 * line must read FIDIR, the entry count must match, and when an entry fails, per-field bit flags
 * are gathered into HelperReturnType. The last two tests call the exception handler directly with
 * the layout it reads: the headline code in the outer message and the field bits in the inner one.
 */
using System.IO;
using OLB_Center.WPF.Model.FIDIRParser;
using Xunit;

public class FIDIRTests
{
    /// <summary>
    /// A well-formed entry of ten pipe-separated fields, also used as the valid first line ahead of
    /// a bad one.
    /// </summary>
    private const string Entry = "10001|201|301|401|Harbor Trust Bank|https://harbor.example/|1-800-555-0101|https://ofx.harbor.example/|1|WC:1";

    private static FIListFileImpl Load(string text, enumFIDIRReturnType expected)
    {
        string file = Path.GetTempFileName();
        File.WriteAllText(file, text);
        FIListFileImpl fiList = new FIListFileImpl();
        Assert.Equal(expected, fiList.Load(file));
        return fiList;
    }

    [Fact]
    public void AnEntryWithAllFieldsBecomesARecord()
    {
        // Records are keyed by the institution name, the fifth field.
        IFIRecord record = Load("FIDIR\n1\n" + Entry + "\n", enumFIDIRReturnType.kFIDIRSuccess).FIRecordList["Harbor Trust Bank"];
        Assert.Equal("10001", record.BankId);
        Assert.Equal("https://harbor.example/", record.FiHomePageUrl);
        Assert.Equal("1-800-555-0101", record.FiCustomerServicePhoneNumber);
        Assert.True(record.IsActiveFi);
    }

    [Theory]
    [InlineData("Not a directory\n1\n" + Entry, enumFIDIRReturnType.kFIDIRFileInvalid)]
    [InlineData("FIDIR\n2\n" + Entry, enumFIDIRReturnType.kFIDIREntriesCountDoesntMatch)]
    public void AFileThatIsNotWhatItsHeaderSaysIsRefused(string text, enumFIDIRReturnType expected)
    {
        Load(text, expected);
    }

    [Fact]
    public void AMissingFileIsFileNotFound()
    {
        Assert.Equal(enumFIDIRReturnType.kFIDIRFileNotFound, new FIListFileImpl().Load("/nonexistent/FIDIR.txt"));
    }

    [Theory]
    [InlineData("x|201|301|401|A|https://a.example/|1|https://b.example/|1|WC:1", enumHelperFIDIRReturnType.kFIDIRBankIdParseFailed)]
    [InlineData("1|x|301|401|A|https://a.example/|1|https://b.example/|1|WC:1", enumHelperFIDIRReturnType.kFIDIRDataIdParseFailed)]
    [InlineData("1|2|x|x|A|ftp://a|1|https://b.example/|1|WC:1",
        enumHelperFIDIRReturnType.kFIDIRMasterIdParseFailed | enumHelperFIDIRReturnType.kFIDIRConnectionIdParseFailed | enumHelperFIDIRReturnType.kFIDIRUrlParseFailed)]
    [InlineData("1|2|3|4|A|https://a.example/|1|nowhere|yes|WC", 
        enumHelperFIDIRReturnType.kFIDIREnvUrlParseFailed | enumHelperFIDIRReturnType.kFIDIRInActiveFI | enumHelperFIDIRReturnType.kFIDIRConnectionTypeParseFailed)]
    [InlineData("1|2|3|4|A", enumHelperFIDIRReturnType.kFIDIRHelperFailed)]
    public void EntryErrorsCarryTheBitsOfTheFieldsThatFailed(string entry, enumHelperFIDIRReturnType bits)
    {
        // The bad entry follows a good one under a count of two, so the load reports an entry
        // parse error rather than a count mismatch; several bad fields in one entry set several
        // bits, and a five-field entry sets kFIDIRHelperFailed alone.
        FIListFileImpl fiList = Load("FIDIR\n2\n" + Entry + "\n" + entry + "\n", enumFIDIRReturnType.kFIDIREntryParseError);
        Assert.Equal(bits, fiList.HelperReturnType);
    }

    [Fact]
    public void ExceptionHandlerJoinsHeadlineAndDetailsInItsFixedOrder()
    {
        enumHelperFIDIRReturnType bits = enumHelperFIDIRReturnType.kFIDIRUrlParseFailed | enumHelperFIDIRReturnType.kFIDIRBankIdParseFailed
                                       | enumHelperFIDIRReturnType.kFIDIRConnectionTypeParseFailed;
        // The headline code 5 goes in the outer message and the combined bits, as a decimal
        // integer, in the inner one.
        System.Exception ex = new System.Exception("5", new System.Exception(((int)bits).ToString()));

        FIDIRParserException e = Assert.Throws<FIDIRParserException>(() => ExceptionHandler.ThrowFIDIRException(ex, enumExceptionHandlerOptions.kLogToFile));

        Assert.Equal(5, e.ErrorCode);
        // Details follow the handler's order (bank id, connection type, URL), not the order in
        // which the bits were combined.
        Assert.Equal(StringResources.eMsgFIDIREntryParseError + "\nDetails : " + StringResources.eMsgFIDIRBankIdParseFailed
                     + StringResources.eMsgConnectionTypeParseFailed + StringResources.eMsgFIDIRURLParseFailed, e.Message);
    }

    [Fact]
    public void ExceptionHandlerFallsBackToTheParserMessageForAnUnknownCode()
    {
        FIDIRParserException e = Assert.Throws<FIDIRParserException>(
            () => ExceptionHandler.ThrowFIDIRException(new System.Exception("not a code"), enumExceptionHandlerOptions.kLogToFile));
        // A non-numeric message gives code 0 and an empty headline, and an unknown number such as
        // 42 falls back to the generic parser message; with no inner exception the details part
        // stays empty.
        Assert.Equal(0, e.ErrorCode);
        Assert.Equal("\nDetails : ", e.Message);
        e = Assert.Throws<FIDIRParserException>(() => ExceptionHandler.ThrowFIDIRException(new System.Exception("42"), enumExceptionHandlerOptions.kLogToFile));
        Assert.Equal(StringResources.eMsgFIDIRParserException + "\nDetails : ", e.Message);
    }
}
