/*
 * Declares an internal helper class in this namespace with no members.
 */
namespace OLB_Center.WPF.Utils
{
    class JsonHelper
    {
    }
}
