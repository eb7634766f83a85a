/*
 * Lists the outcomes of signing in to a bank through an external browser.
 */
namespace OLB_Center.WPF.Utils
{
    public enum ExternalBrowserBankSigninState
    {
        None,
        BrowserNotSuppprted,
        BankSigninFailed,
        BankSigninComplete
    }
}
