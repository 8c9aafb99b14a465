// Stand-in shim for Marshal.ReleaseComObject: the add-in releases every Excel object it takes,
// and the framework's call throws for anything that is not a COM object, as the Excel stand-in's
// objects are not. The unqualified calls in namespace ExcelAddIn2 bind to this class.
namespace ExcelAddIn2
{
    internal static class Marshal
    {
        public static int ReleaseComObject(object o)
        {
            return System.Runtime.InteropServices.Marshal.IsComObject(o) ? System.Runtime.InteropServices.Marshal.ReleaseComObject(o) : 0;
        }
    }
}
