// Stand-in for the DevExpress.Utils.Design namespace, which 003 WeltaNex imports but takes nothing from;
// a namespace exists in an assembly only while it holds a type.
namespace DevExpress.Utils.Design
{
    internal static class DesignNamespace
    {
    }
}
