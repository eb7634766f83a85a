/*
 * Declares shared helpers: a parameterless test-run delegate, the popup dialog kinds, and a struct
 * that holds an XML string with a separate unsigned size. PopupDialogType is an ordinal enum with
 * None last, at value 11.
 */
using System;
using System.Windows.Forms;
using System.Windows.Threading;

namespace OLB_Center
{
    public delegate void DoRunTestDelegate();



    #region helper Enums and structures
    public enum PopupDialogType : int
    {
        InboxMessages,
        InboxPIResponses,
        InboxAlerts,
        OutboxOnlinePayments,
        OutboxBillPayments,
        OutboxFundsTransfers,
        OutboxMessages,
        OutboxPI,
        OutboxPC,
        CreatePI,
        CreatePC,

        None
    }

    public struct stXML
    {
        public string m_strData;
        public UInt32 m_nSize;
    }

    #endregion
}
