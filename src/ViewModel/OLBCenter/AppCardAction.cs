/*
 * The two outcomes of an app card step: Continue or DoNothing.
 */
namespace OLB_Center.WPF.ViewModel.OLBCenter
{
    public enum AppCardAction
    {
        Continue,
        DoNothing
    }
}
