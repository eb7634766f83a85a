/*
 * Tells whether an app card was invoked for a purchase (0) or a launch (1).
 */
namespace OLB_Center.WPF.ViewModel.OLBCenter
{
    public enum AppCardInvokeContext
    {
        AppPurchase = 0,
        AppLaunch = 1
    }
}
