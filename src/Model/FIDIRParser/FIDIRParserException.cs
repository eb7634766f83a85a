/*
 * An exception whose Message returns the text given to the constructor, plus a public numeric
 * ErrorCode field.
 */
using System;
namespace OLB_Center.WPF.Model.FIDIRParser
{
    public class FIDIRParserException : Exception
    {
#region private members
        public int ErrorCode;
        private string _errorMsg;
#endregion
#region constructor

        public FIDIRParserException(string message)
        {
            _errorMsg = message;
        }

#endregion

        public override string Message { get => _errorMsg; }
    }
}
