/*
 * Gives the status connection a fixed integer code of 3, which matches the ordinal of
 * connetiontType.StatusConnection.
 */
namespace OLB_Center.WPF.Model.OLBCenter
{
    public static class WidgetConnectionConstants
    {
        public const int StatusConnection = 3;
    }
}
