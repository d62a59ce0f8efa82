/*
 * Exposes a workbook's sheet collection and its active sheet; the active sheet comes back as a
 * plain IDispatch object that callers cast, for instance to the worksheet declaration, to reach
 * cells.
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
    [Guid("000208DA-0000-0000-C000-000000000046")]
    [TypeIdentifier]
    public interface _Workbook
    {
        object ActiveSheet
        {
            [DispId(307)]
            [return: MarshalAs(UnmanagedType.IDispatch)]
            get;
        }

        Sheets Sheets
        {
            [DispId(485)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }
    }
}
