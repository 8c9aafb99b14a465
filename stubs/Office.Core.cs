// Stand-in for Office's core library (Microsoft.Office.Core): the base interface that
// src/Microsoft/Office/Core's LanguageSettings names.
namespace Microsoft.Office.Core
{
    public interface _IMsoDispObj
    {
    }
}
