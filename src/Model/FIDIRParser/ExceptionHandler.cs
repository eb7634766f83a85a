/*
 * Turns a parser failure into a user-facing error and rethrows it as a FIDIRParserException. The
 * outer exception's message is read as a numeric parser result code, and the inner exception's
 * message as a set of helper flag bits. Each is mapped to string resources: one headline message,
 * plus detail text for every helper flag that is set. Optionally the combined text is shown in a
 * message box before the new exception is raised.
 */
using System;
using System.Windows.Forms;
namespace OLB_Center.WPF.Model.FIDIRParser
{
    public static class ExceptionHandler
    {
        /// <summary>
        /// Never returns normally, because the finally block throws on every path, so callers
        /// always receive a FIDIRParserException.
        /// </summary>
        public static void ThrowFIDIRException(Exception ex, enumExceptionHandlerOptions options)
        {
            enumFIDIRReturnType parserReturnType;

            enumHelperFIDIRReturnType helperReturnType = enumHelperFIDIRReturnType.kFIDIRHelperSuccess;

            // Both codes start at 0 and stay 0 when a message is not an integer, because
            // int.TryParse writes 0 to its out argument on failure.
            int exIntReturnType = 0;
            int innerExIntReturnType = 0;

            string exMessage = string.Empty;
            string dispMessage = string.Empty;

            try
            {
                // The parse result is ignored, so a non-numeric message becomes code 0 and that
                // value is cast without a range check.
                int.TryParse(ex.Message, out exIntReturnType);
                parserReturnType = (enumFIDIRReturnType)exIntReturnType;

                // Without an inner exception, helperReturnType keeps its kFIDIRHelperSuccess
                // starting value and no detail text is added below.
                if (ex.InnerException != null)
                {
                    int.TryParse(ex.InnerException.Message, out innerExIntReturnType);
                    helperReturnType = (enumHelperFIDIRReturnType)innerExIntReturnType;
                }

                // Picks the headline text from the parser code.
                switch (parserReturnType)
                {
                    case enumFIDIRReturnType.kFIDIREntriesCountDoesntMatch:
                        exMessage = StringResources.eMsgFIDIREntriesCountDoesntMatch;
                        break;
                    case enumFIDIRReturnType.kFIDIREntryParseError:
                        exMessage = StringResources.eMsgFIDIREntryParseError;
                        break;
                    case enumFIDIRReturnType.kFIDIRFileInvalid:
                        exMessage = StringResources.eMsgFIDIRFileInvalid;
                        break;
                    case enumFIDIRReturnType.kFIDIRFileNotFound:
                        exMessage = StringResources.eMsgFIDIRFileNotFound;
                        break;
                    case enumFIDIRReturnType.kFIDIRFilePermissionDenied:
                        exMessage = StringResources.eMsgFIDIRFilePermissionsDenied;
                        break;
                    case enumFIDIRReturnType.kFIDIRParserException:
                        exMessage = StringResources.eMsgFIDIRParserException;
                        break;
                    case enumFIDIRReturnType.kINIFileInvalid:
                        exMessage = StringResources.eMsgINIFileInvalid;
                        break;
                    // Success leaves the headline empty, but a FIDIRParserException is still
                    // thrown from finally.
                    case enumFIDIRReturnType.kFIDIRSuccess:
                        break;
                    // Any code not listed, including out-of-range integers, falls back to the
                    // generic parser-exception text.
                    default:
                        exMessage = StringResources.eMsgFIDIRParserException;
                        break;
                }

                // Each flag is tested on its own, so several set bits concatenate their detail
                // strings in this order, with no separator added between them.
                if ((helperReturnType & enumHelperFIDIRReturnType.kFIDIRBankIdParseFailed) == enumHelperFIDIRReturnType.kFIDIRBankIdParseFailed)
                {
                    dispMessage += StringResources.eMsgFIDIRBankIdParseFailed;
                }

                if ((helperReturnType & enumHelperFIDIRReturnType.kFIDIRConnectionIdParseFailed) == enumHelperFIDIRReturnType.kFIDIRConnectionIdParseFailed)
                {
                    dispMessage += StringResources.eMsgFIDIRConnectionIdParseFailed;
                }

                if ((helperReturnType & enumHelperFIDIRReturnType.kFIDIRConnectionTypeParseFailed) == enumHelperFIDIRReturnType.kFIDIRConnectionTypeParseFailed)
                {
                    dispMessage += StringResources.eMsgConnectionTypeParseFailed;
                }
                if ((helperReturnType & enumHelperFIDIRReturnType.kFIDIRDataIdParseFailed) == enumHelperFIDIRReturnType.kFIDIRDataIdParseFailed)
                {
                    dispMessage += StringResources.eMsgFIDIRDataIdParseFailed;
                }

                if ((helperReturnType & enumHelperFIDIRReturnType.kFIDIREnvUrlParseFailed) == enumHelperFIDIRReturnType.kFIDIREnvUrlParseFailed)
                {
                    dispMessage += StringResources.eMsgFIDIREnvURLParseFailed;
                }

                if ((helperReturnType & enumHelperFIDIRReturnType.kFIDIRHelperFailed) == enumHelperFIDIRReturnType.kFIDIRHelperFailed)
                {
                    dispMessage += StringResources.eMsgFIDIRHelperFailed;
                }

                if ((helperReturnType & enumHelperFIDIRReturnType.kFIDIRInActiveFI) == enumHelperFIDIRReturnType.kFIDIRInActiveFI)
                {
                    dispMessage += StringResources.eMsgInactiveFI;
                }

                if ((helperReturnType & enumHelperFIDIRReturnType.kFIDIRMasterIdParseFailed) == enumHelperFIDIRReturnType.kFIDIRMasterIdParseFailed)
                {
                    dispMessage += StringResources.eMsgFIDIRMasterIdParseFailed;
                }

                if ((helperReturnType & enumHelperFIDIRReturnType.kFIDIRUrlParseFailed) == enumHelperFIDIRReturnType.kFIDIRUrlParseFailed)
                {
                    dispMessage += StringResources.eMsgFIDIRURLParseFailed;
                }

                if ((helperReturnType & enumHelperFIDIRReturnType.kINICategoryNotFound) == enumHelperFIDIRReturnType.kINICategoryNotFound)
                {
                    dispMessage += StringResources.eMsgINICategoryNotFound;
                }

                if ((helperReturnType & enumHelperFIDIRReturnType.kINIKeyNotFound) == enumHelperFIDIRReturnType.kINIKeyNotFound)
                {
                    dispMessage += StringResources.eMsgINIKeyNotFound;
                }
                if ((helperReturnType & enumHelperFIDIRReturnType.kINIValueNotFound) == enumHelperFIDIRReturnType.kINIValueNotFound)
                {
                    dispMessage += StringResources.eMsgINIValueNotFound;
                }

                // The options value is tested as a bit flag, so it may carry other bits as well;
                // only kDisplayMessage triggers the dialog.
                if ((options & enumExceptionHandlerOptions.kDisplayMessage) == enumExceptionHandlerOptions.kDisplayMessage)
                {
                    MessageBox.Show(string.Format("{0}\nDetails : {1}", exMessage, dispMessage));
                }
            }
            catch (Exception fidirException)
            {
                throw new FIDIRParserException(fidirException.Message);
            }
            finally
            {
                // Finally runs on every path, including when the try block throws. The exception
                // raised here carries the headline, the details and the outer numeric code as
                // ErrorCode.
                throw new FIDIRParserException(string.Format("{0}\nDetails : {1}", exMessage, dispMessage))
                {
                    ErrorCode = exIntReturnType
                };
            }
        }
    }
}
