/*
 * Names the connection actions; StatusConnection has ordinal 3, as WidgetConnectionConstants does.
 */
namespace OLB_Center.WPF.Utils
{
    public enum connetiontType
    {
        AddConnection, RefreshConnection, ManageConnection, StatusConnection
    }
}
