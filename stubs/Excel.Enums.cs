// Stand-in for Excel (Microsoft.Office.Interop.Excel): the enum members the add-in uses, with
// Excel's own values.
namespace Microsoft.Office.Interop.Excel
{
    public enum XlSheetVisibility
    {
        xlSheetHidden = 0,
        xlSheetVeryHidden = 2,
        xlSheetVisible = -1
    }

    public enum XlCutCopyMode
    {
        xlCopy = 1
    }

    public enum XlInsertShiftDirection
    {
        xlShiftDown = -4121
    }

    public enum XlDeleteShiftDirection
    {
        xlShiftUp = -4162
    }

    public enum XlDirection
    {
        xlUp = -4162
    }

    public enum XlCellType
    {
        xlCellTypeLastCell = 11
    }

    public enum XlCalculation
    {
        xlCalculationAutomatic = -4105,
        xlCalculationManual = -4135
    }

    public enum XlPasteType
    {
        xlPasteAll = -4104
    }

    public enum XlReferenceStyle
    {
        xlA1 = 1
    }
}
