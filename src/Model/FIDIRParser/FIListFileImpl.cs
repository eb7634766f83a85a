/*
 * Loads a pipe-separated directory of financial institutions into a name-sorted list of records.
 * Load maps read failures and a bad header or count to enumFIDIRReturnType codes, then hands each
 * entry's trimmed fields to ParseEntry. ParseEntry checks them with IsWebUrl and IsConnTypeServMap
 * and ORs the bits of every failed field into HelperReturnType. Only entries with no failed field
 * become records. Load reports success, and publishes the instance through FIListFileImplStatic,
 * only when no entry failed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace OLB_Center.WPF.Model.FIDIRParser
{
    /// <summary>
    /// Reads the FIDIR file: a header line, the entry count, then one entry per line with the
    /// fields of enumFIDIRFieldParseOrder in that order, separated by '|'.
    /// </summary>
    public class FIListFileImpl
    {
        private const string Header = "FIDIR";
        private const char FieldSeparator = '|';

        /// <summary>
        /// The most recently loaded directory.
        /// </summary>
        public static FIListFileImpl FIListFileImplStatic { get; private set; }

        public SortedList<string, IFIRecord> FIRecordList { get; } = new SortedList<string, IFIRecord>();

        /// <summary>
        /// The bits of the fields that failed to parse in the last Load.
        /// </summary>
        public enumHelperFIDIRReturnType HelperReturnType { get; private set; }

        public enumFIDIRReturnType Load(string sFIDIRPath)
        {
            string[] lines;
            try
            {
                lines = File.ReadAllLines(sFIDIRPath);
            }
            catch (Exception e) when (e is FileNotFoundException || e is DirectoryNotFoundException)
            {
                return enumFIDIRReturnType.kFIDIRFileNotFound;
            }
            catch (UnauthorizedAccessException)
            {
                return enumFIDIRReturnType.kFIDIRFilePermissionDenied;
            }
            catch (Exception)
            {
                return enumFIDIRReturnType.kFIDIRParserException;
            }

            int count;
            // Rejects a file with fewer than two lines, a first line that is not the header once
            // trimmed, or a second line that is not an integer; int.TryParse allows surrounding
            // whitespace, so " 3 " reads as 3.
            if (lines.Length < 2 || lines[0].Trim() != Header || !int.TryParse(lines[1], out count))
            {
                return enumFIDIRReturnType.kFIDIRFileInvalid;
            }
            // Blank or whitespace-only lines are dropped before counting, e.g. header, "2", entry,
            // blank line, entry gives two entries and passes.
            List<string> entries = lines.Skip(2).Where(line => line.Trim().Length > 0).ToList();
            if (entries.Count != count)
            {
                return enumFIDIRReturnType.kFIDIREntriesCountDoesntMatch;
            }

            // Reset here because ParseEntry only ORs bits in; the early returns above keep the
            // value from the previous Load.
            HelperReturnType = enumHelperFIDIRReturnType.kFIDIRHelperSuccess;
            foreach (string entry in entries)
            {
                // Fields are trimmed so spaces around '|' do not break the number and URL checks.
                ParseEntry(entry.Split(FieldSeparator).Select(field => field.Trim()).ToArray());
            }
            if (HelperReturnType != enumHelperFIDIRReturnType.kFIDIRHelperSuccess)
            {
                return enumFIDIRReturnType.kFIDIREntryParseError;
            }
            // Set only on full success, so a failed Load leaves the earlier published directory in
            // place.
            FIListFileImplStatic = this;
            return enumFIDIRReturnType.kFIDIRSuccess;
        }

        private void ParseEntry(string[] fields)
        {
            // A wrong field count sets only the generic failed bit and skips every field check.
            if (fields.Length != (int)enumFIDIRFieldParseOrder.kFIDIREndField)
            {
                HelperReturnType |= enumHelperFIDIRReturnType.kFIDIRHelperFailed;
                return;
            }
            // Every check runs even after one fails, so all failed fields of the entry are
            // reported together.
            enumHelperFIDIRReturnType failed = enumHelperFIDIRReturnType.kFIDIRHelperSuccess;
            long number;
            if (!long.TryParse(fields[(int)enumFIDIRFieldParseOrder.kFIDIRBankId], out number))
                failed |= enumHelperFIDIRReturnType.kFIDIRBankIdParseFailed;
            if (!long.TryParse(fields[(int)enumFIDIRFieldParseOrder.kFIDIRDataId], out number))
                failed |= enumHelperFIDIRReturnType.kFIDIRDataIdParseFailed;
            if (!long.TryParse(fields[(int)enumFIDIRFieldParseOrder.kFIDIRMasterId], out number))
                failed |= enumHelperFIDIRReturnType.kFIDIRMasterIdParseFailed;
            if (!long.TryParse(fields[(int)enumFIDIRFieldParseOrder.kFIDIRConnectionId], out number))
                failed |= enumHelperFIDIRReturnType.kFIDIRConnectionIdParseFailed;
            if (!IsWebUrl(fields[(int)enumFIDIRFieldParseOrder.kFIDIRFIUrl]))
                failed |= enumHelperFIDIRReturnType.kFIDIRUrlParseFailed;
            if (!IsWebUrl(fields[(int)enumFIDIRFieldParseOrder.kFIDIREnvUrl]))
                failed |= enumHelperFIDIRReturnType.kFIDIREnvUrlParseFailed;
            string activeFlag = fields[(int)enumFIDIRFieldParseOrder.kFIDIRActiveFlag];
            if (activeFlag != "0" && activeFlag != "1")
                failed |= enumHelperFIDIRReturnType.kFIDIRInActiveFI;
            if (!IsConnTypeServMap(fields[(int)enumFIDIRFieldParseOrder.kFIDIRConnTypeServMap]))
                failed |= enumHelperFIDIRReturnType.kFIDIRConnectionTypeParseFailed;

            HelperReturnType |= failed;
            if (failed == enumHelperFIDIRReturnType.kFIDIRHelperSuccess)
            {
                FIRecord record = new FIRecord
                {
                    BankId = fields[(int)enumFIDIRFieldParseOrder.kFIDIRBankId],
                    FiName = fields[(int)enumFIDIRFieldParseOrder.kFIDIRFIName],
                    FiHomePageUrl = fields[(int)enumFIDIRFieldParseOrder.kFIDIRFIUrl],
                    FiCustomerServicePhoneNumber = fields[(int)enumFIDIRFieldParseOrder.kFIDIRCustomerServiceNumber],
                    IsActiveFi = activeFlag == "1"
                };
                // Assignment by indexer, so a later entry with the same name replaces the earlier
                // one instead of throwing.
                FIRecordList[record.FiName] = record;
            }
        }

        private static bool IsWebUrl(string field)
        {
            Uri uri;
            // Needs an absolute URI with the http or https scheme; a relative path or an ftp
            // address fails.
            return Uri.TryCreate(field, UriKind.Absolute, out uri) && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps);
        }

        /// <summary>
        /// Connection types and the services each supports: TYPE:SERVICES pairs separated by ',',
        /// SERVICES being enumServiceSupported bits, e.g. "WC:1,DC:5".
        /// </summary>
        private static bool IsConnTypeServMap(string field)
        {
            int services;
            // Each comma-separated piece needs exactly one ':' with a non-empty type before it and
            // an integer after it; an empty field or a trailing comma leaves a piece with no ':',
            // so it fails.
            return field.Split(',').All(pair => pair.Split(':').Length == 2 && pair.Split(':')[0].Length > 0
                                                && int.TryParse(pair.Split(':')[1], out services));
        }
    }
}
