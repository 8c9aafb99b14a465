/*
 * Declares the Office COM types the add-in uses: IRibbonExtensibility, through which Office asks
 * the add-in for ribbon XML, IRibbonUI, through which the add-in asks Office to redraw the ribbon
 * or switch tabs, LanguageSettings, which reads a language ID by MsoAppLanguageID key, and
 * enumerations of the integer codes Office passes over COM. The runtime matches each type to
 * Office's own by its GUID and each call by its DispId, so neither can be changed on its own.
 */
namespace Microsoft.Office.Core
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// IRibbonExtensibility interface
    /// </summary>
    [ComImport, TypeIdentifier, Guid("000c0396-0000-0000-C000-000000000046")]
    public interface IRibbonExtensibility
    {
        /// <summary>
        /// Office calls this with a ribbon ID and loads the returned string as that ribbon's XML
        /// definition; both sides are marshalled as BSTR.
        /// </summary>
        [DispId(1), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetCustomUI([In, MarshalAs(UnmanagedType.BStr)] string RibbonID);
    }
    /// <summary>
    /// IRibbonUI interface
    /// </summary>
    [ComImport, TypeIdentifier, Guid("000c03a7-0000-0000-C000-000000000046")]
    public interface IRibbonUI
    {
        /// <summary>
        /// Makes Office query every callback of the custom ribbon again, so labels or states the
        /// add-in changed show up.
        /// </summary>
        [DispId(1), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Invalidate();

        [DispId(5), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void ActivateTabMso([In, MarshalAs(UnmanagedType.BStr)] string ControlID);
    }
    /// <summary>
    /// LanguageSettings interface
    /// </summary>
    [ComImport, TypeIdentifier, Guid("000C0353-0000-0000-C000-000000000046")]
    public interface LanguageSettings : _IMsoDispObj
    {
        /// <summary>
        /// IndexerName gives the C# indexer the COM property name LanguageID, and with only a
        /// getter the setting can be read but not changed.
        /// </summary>
        [DispId(1), IndexerName("LanguageID")]
        int this[[In] MsoAppLanguageID Id]
        {
            [DispId(1), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
        }
    }

    /// <summary>
    /// MsoAppLanguageID enumerator
    /// </summary>
    [TypeIdentifier("2df8d04c-5bfa-101b-bde5-00aa0044de52", "Microsoft.Office.Core.MsoAppLanguageID")]
    public enum MsoAppLanguageID
    {
        /// <summary>
        /// Only the integer values carry meaning, so members can stay in any order but their
        /// numbers must not change.
        /// </summary>
        msoLanguageIDExeMode = 4,
        msoLanguageIDHelp = 3,
        msoLanguageIDInstall = 1,
        msoLanguageIDUI = 2,
        msoLanguageIDUIPrevious = 5
    }
    /// <summary>
    /// MsoCTPDockPosition enumerator
    /// </summary>
    [TypeIdentifier("2df8d04c-5bfa-101b-bde5-00aa0044de52", "Microsoft.Office.Core.MsoCTPDockPosition")]
    public enum MsoCTPDockPosition
    {
        msoCTPDockPositionBottom = 3,
        msoCTPDockPositionFloating = 4,
        msoCTPDockPositionLeft = 0,
        msoCTPDockPositionRight = 2,
        msoCTPDockPositionTop = 1
    }
    /// <summary>
    /// MsoTriState enumerator
    /// </summary>
    [TypeIdentifier("2df8d04c-5bfa-101b-bde5-00aa0044de52", "Microsoft.Office.Core.MsoTriState")]
    public enum MsoTriState
    {
        msoCTrue = 1,
        msoFalse = 0,
        /// <summary>
        /// msoTrue is -1 while msoCTrue is 1, so converting true to an integer (1) and casting it
        /// to this enum yields msoCTrue, not msoTrue.
        /// </summary>
        msoTrue = -1,
        msoTriStateMixed = -2,
        msoTriStateToggle = -3
    }
    /// <summary>
    /// RibbonControlSize enumerator
    /// </summary>
    [TypeIdentifier("2df8d04c-5bfa-101b-bde5-00aa0044de52", "Microsoft.Office.Core.RibbonControlSize")]
    public enum RibbonControlSize
    {
        RibbonControlSizeLarge = 1,
        RibbonControlSizeRegular = 0
    }
}
