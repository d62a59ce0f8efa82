/*
 * Entry point of the Excel declarations: from the application object a caller reaches the workbook
 * collection and can show or hide the application window.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using System.Security;
using System.Runtime.InteropServices.ComTypes;
using System.Runtime.CompilerServices;
using System.Reflection;

namespace Microsoft.Office.Interop.Excel
{
    [ComImport]
    [Guid("000208D5-0000-0000-C000-000000000046")]
    [TypeIdentifier]
    [DefaultMember("_Default")]
    public interface _Application
    {
        Workbooks Workbooks
        {
            [DispId(572)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        bool Visible
        {
            // With LCIDConversion(0) the locale ID is inserted as the first unmanaged argument,
            // ahead of any value passed to the setter.
            [LCIDConversion(0)]
            [DispId(558)]
            get;
            [LCIDConversion(0)]
            [DispId(558)]
            [param: In]
            set;
        }
    }
}
