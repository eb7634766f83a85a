/*
 * Passes a transaction-acquisition completion flag straight to the host's native library; the
 * wrapper adds no checks or state of its own.
 */
using System.Runtime.InteropServices;

namespace OLB_Center.WPF.Model.QBNativeProxy
{
    class ProxyQBOLB
    {
        [DllImport("QBONLI32.DLL", EntryPoint = "SetAcquireTransactionCompletedStatus")]
        private static extern void SetAcquireTransactionCompletedStatusInHost(bool bStatus);

        public void SetAcquireTransactionCompletedStatus(bool bStatus)
        {
            SetAcquireTransactionCompletedStatusInHost(bStatus);
        }
    }
}
