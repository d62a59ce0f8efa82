/*
 * Declares just enough of Excel's COM range object for late-bound cell access through IDispatch.
 * The type-identifier attribute lets it stand in for the full interop type, and a worksheet's
 * Cells property hands it out.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using System.Security;
using System.Runtime.InteropServices.ComTypes;
using System.Runtime.CompilerServices;

namespace Microsoft.Office.Interop.Excel
{
    [ComImport]
    [Guid("00020846-0000-0000-C000-000000000046")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [TypeIdentifier]
    public interface Range
    {
        /// <summary>
        /// Both accessors go through dispatch ID 0, the object's default member, with the indexes
        /// and the value passed as VARIANTs, so either index may be left out.
        /// </summary>
        [IndexerName("_Default")]
        object this[[In, Optional, MarshalAs(UnmanagedType.Struct)] object RowIndex, [In, Optional, MarshalAs(UnmanagedType.Struct)] object ColumnIndex]
        {
            [MethodImpl(MethodImplOptions.PreserveSig)]
            [DispId(0)]
            [return: MarshalAs(UnmanagedType.Struct)]
            get;
            [MethodImpl(MethodImplOptions.PreserveSig)]
            [DispId(0)]
            [param: In]
            [param: Optional]
            [param: MarshalAs(UnmanagedType.Struct)]
            set;
        }
    }

}
