/*
 * Defines the enumerations shared by the FIDIR parsing and FI search code: search modes, character
 * sets, result codes, the field order for an FIDIR entry, list item kinds and supported services.
 * Most are plain ordinals, but enumHelperFIDIRReturnType, enumFiListItemType and
 * enumServiceSupported use power-of-two values, so several can be held in one integer and tested
 * with bitwise AND. There is no logic here. Inserting a member into an enum with implicit values
 * shifts the value of every member after it.
 */
using System;

namespace OLB_Center.WPF.Model.FIDIRParser
{
    //FIService
    public enum SearchType
    {
        CONTENT_SERVICE_NAME,
        URL,
        TAG
    }

    //FIIList
    public enum CharacterSet
    {
        ALPHA, ALPHA_LC, ALPHA_UC,
        ALPHA_NUMERIC, ALPHA_NUMERIC_LC, ALPHA_NUMERIC_UC,
        WORD_CHAR,
        ASCII, EXTENDED_ASCII
    }

    public enum SearchEngineSize
    {
        SMALL,
        MEDIUM,
        LARGE
    }

    public enum IPPFrequency
    {
        NEVER,
        DAILY,
        ALWAYS
    }

    public enum SubscriableAppName
    {
        None              = 0,
        NoAmexOpenApp     = 1,
        AmexOpenApp       = 2
    }

    public enum enumFIDIRReturnType
    {
        /// <summary>
        /// Values run from 0 to 7 in declaration order and are not bits, so two of these codes
        /// cannot be combined.
        /// </summary>
        kFIDIRSuccess,
        kFIDIREntriesCountDoesntMatch,
        kFIDIRFileNotFound,
        kFIDIRFilePermissionDenied,
        kFIDIRFileInvalid, //File exists but not a FIDIR as header not found

        kFIDIREntryParseError,  //FI Entry corrupt or missing parameters

        kFIDIRParserException, //Exception during parsing, not covered by other enums

        kINIFileInvalid
    }

    public enum enumHelperFIDIRReturnType
    {
        kFIDIRHelperSuccess,        //0

        /// <summary>
        /// Implicit increments give 1 and 2 here. Every failure code is therefore a distinct power
        /// of two that can be ORed into one result, with success at 0.
        /// </summary>
        kFIDIRBankIdParseFailed,    //1
        kFIDIRDataIdParseFailed,    //2
        kFIDIRMasterIdParseFailed = 4,  //4

        kFIDIRConnectionIdParseFailed = 8,  //8
        kFIDIRUrlParseFailed = 16,           //16  
        kFIDIREnvUrlParseFailed = 32,        //32   

        kFIDIRConnectionTypeParseFailed = 64,    //64   

        kFIDIRInActiveFI = 128,    //128   

        kFIDIRHelperFailed = 256,   //256   

        kINICategoryNotFound = 512, //512
        kINIKeyNotFound = 1024,      //1024
        kINIValueNotFound = 2048     //2048
    }

    //FIDIR
    public enum enumFIDIRFieldParseOrder
    //Used when parsing the fields, ideally the enum names should match the fieldnames from the FIDIR spec
    {
        /// <summary>
        /// The ordinal is the field's position in an entry, from 0 for BankId to 9 for the ConnType
        /// service map. Moving a member changes the position of every later field.
        /// </summary>
        kFIDIRBankId,           //BankId
        kFIDIRDataId,           //DataId
        kFIDIRMasterId,         //MasterId

        kFIDIRConnectionId,     //ConnectionId
        kFIDIRFIName,           //FIName
        kFIDIRFIUrl,            //FIUrl
        kFIDIRCustomerServiceNumber,  //CustomerServiceNumber

        kFIDIREnvUrl,               //EnvUrl

        kFIDIRActiveFlag,           //TestPilot

        kFIDIRConnTypeServMap, //ConnType Servicemap
        /// <summary>
        /// This sentinel takes the value 10, one past the last field, so it equals the field count.
        /// </summary>
        kFIDIREndField
    }


    public enum enumExceptionHandlerOptions
    {
        kLogToFile = 0,
        kDisplayMessage
    }

    public enum enumFiListItemType
    {
        /// <summary>
        /// The Parent, Branch, MultipleConnections and Singleton members below are masks. For
        /// example, Parent is 0x1|0x2|0x4 = 0x7, so (type &amp; Parent) != 0 for any parent kind.
        /// </summary>
        kFIListItemType_Unknown = 0x0,
        kFIListItemType_ParentWithBranches = 0x1,
        kFIListItemType_ParentSingleton = 0x2,
        kFIListItemType_ParentMultipleConnections = 0x4,
        kFIListItemType_BranchSingleton = 0x10,
        kFIListItemType_BranchMultipleConnections = 0x20,
        kFIListItemType_Parent = kFIListItemType_ParentWithBranches | kFIListItemType_ParentSingleton | kFIListItemType_ParentMultipleConnections,
        kFIListItemType_Branch = kFIListItemType_BranchSingleton | kFIListItemType_BranchMultipleConnections,
        kFIListItemType_MultipleConnections = kFIListItemType_ParentMultipleConnections | kFIListItemType_BranchMultipleConnections,
        kFIListItemType_Singleton = kFIListItemType_ParentSingleton | kFIListItemType_BranchSingleton

    }

    public enum enumServiceSupported
    {
        /// <summary>
        /// Each service is one bit, so a set of services is a bitwise OR of these values; for
        /// example, Banking|Payment = 0x3.
        /// </summary>
        kServiceNone = 0x0, //Default case;
        kServiceBanking = 0x1,
        kServicePayment = 0x2,
        kServiceCredit = 0x4,
        kServiceAccountinfo = 0x8,
        kServiceInvestment = 0x10,
        kService401k = 0x20,
        kServiceImage = 0x40
    }
}
