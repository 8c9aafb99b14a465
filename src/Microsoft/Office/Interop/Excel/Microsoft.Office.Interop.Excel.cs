/*
 * Declares the Excel COM types the add-in calls: three handler signatures for workbook open,
 * activate and before-close events, and dispatch interfaces for a font, a cell interior, a picture
 * and a collection of pictures. Each call goes through IDispatch using the member's DispId, so
 * those IDs must match Excel's. Property values travel as VARIANTs and surface as object, so
 * callers cast what they read and may pass any type Excel accepts when writing.
 */
namespace Microsoft.Office.Interop.Excel
{
    using System;
    using System.Collections;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    /// <summary>
    ///  AppEvents_WorkbookActivateEventHandler delegate
    /// </summary>
    [TypeIdentifier("00020813-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Excel.AppEvents_WorkbookActivateEventHandler")]
    public delegate void AppEvents_WorkbookActivateEventHandler([In, MarshalAs(UnmanagedType.Interface)] Workbook Wb);

    /// <summary>
    ///  AppEvents_WorkbookBeforeCloseEventHandler delegate
    /// </summary>
    [TypeIdentifier("00020813-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Excel.AppEvents_WorkbookBeforeCloseEventHandler")]
    public delegate void AppEvents_WorkbookBeforeCloseEventHandler([In, MarshalAs(UnmanagedType.Interface)] Workbook Wb, [In, Out] ref bool Cancel);

    /// <summary>
    ///  AppEvents_WorkbookOpenEventHandler delegate
    /// </summary>
    [TypeIdentifier("00020813-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Excel.AppEvents_WorkbookOpenEventHandler")]
    public delegate void AppEvents_WorkbookOpenEventHandler([In, MarshalAs(UnmanagedType.Interface)] Workbook Wb);

    /// <summary>
    /// Font interface
    /// </summary>
    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIDispatch), Guid("0002084D-0000-0000-C000-000000000046"), TypeIdentifier]
    public interface Font
    {
        /// <summary>
        /// Read back as a boxed value, so a caller must cast it, for example (bool)font.Bold,
        /// before using it.
        /// </summary>
        [DispId(0x60)]
        object Bold
        {
            [DispId(0x60), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            [return: MarshalAs(UnmanagedType.Struct)]
            get;
            [DispId(0x60), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            [param: In, MarshalAs(UnmanagedType.Struct)]
            set;
        }
        /// <summary>
        /// Excel stores colour as one integer, red + green * 256 + blue * 65536, so pure red is 255
        /// and pure green is 65280.
        /// </summary>
        [DispId(0x63)]
        object Color
        {
            [DispId(0x63), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            [return: MarshalAs(UnmanagedType.Struct)]
            get;
            [DispId(0x63), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            [param: In, MarshalAs(UnmanagedType.Struct)]
            set;
        }
        /// <summary>
        /// Holds the font's face name as a string inside the VARIANT.
        /// </summary>
        [DispId(110)]
        object Name
        {
            [DispId(110), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            [return: MarshalAs(UnmanagedType.Struct)]
            get;
            [DispId(110), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            [param: In, MarshalAs(UnmanagedType.Struct)]
            set;
        }
    }

    /// <summary>
    /// Interior interface
    /// </summary>
    [ComImport, Guid("00020870-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), TypeIdentifier]
    public interface Interior
    {
        /// <summary>
        /// Shares DispId 0x63 with Font.Color without conflict, because each dispatch interface
        /// resolves its own IDs.
        /// </summary>
        [DispId(0x63)]
        object Color
        {
            [DispId(0x63), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            [return: MarshalAs(UnmanagedType.Struct)]
            get;
            [DispId(0x63), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            [param: In, MarshalAs(UnmanagedType.Struct)]
            set;
        }
    }
    /// <summary>
    /// Picture interface
    /// </summary>
    [ComImport, Guid("000208A6-0000-0000-C000-000000000046"), TypeIdentifier, InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface Picture
    {
        /// <summary>
        /// Each of these methods returns a VARIANT that callers can ignore when they only need the
        /// side effect.
        /// </summary>
        [DispId(551), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object Copy();
        [DispId(0x75), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object Delete();
        /// <summary>
        /// Optional lets callers leave Replace out; the runtime then passes a missing value and
        /// Excel applies its default.
        /// </summary>
        [DispId(235), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object Select([In, MarshalAs(UnmanagedType.Struct), Optional] object Replace);

        /// <summary>
        /// Gives the cell lying under the picture's top-left corner, which is how a picture can be
        /// tied to a position on the sheet.
        /// </summary>
        [DispId(620)]
        Range TopLeftCell
        {
            [DispId(620), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        /// <summary>
        /// Wraps this picture as a shape range, so shape-level properties can be reached from it.
        /// </summary>
        [DispId(0x5f8)]
        ShapeRange ShapeRange
        {
            [DispId(0x5f8), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }
    }
    /// <summary>
    /// Pictures interface
    /// </summary>
    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIDispatch), Guid("000208A7-0000-0000-C000-000000000046"), TypeIdentifier]
    public interface Pictures : IEnumerable
    {
        /// <summary>
        /// DispId -4 is the standard COM ID for a collection's enumerator; the custom marshaler
        /// turns the returned IEnumVARIANT into a .NET IEnumerator so foreach works over the
        /// pictures, and new replaces the inherited IEnumerable method with this COM-bound one.
        /// </summary>
        [DispId(-4), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        new IEnumerator GetEnumerator();
    }
}
