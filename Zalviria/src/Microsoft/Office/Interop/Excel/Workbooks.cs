/*
 * Minimal COM declaration of the application's workbook collection, used only to create a new
 * workbook from which sheets are reached.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using System.Collections;
using System.Security;
using System.Runtime.InteropServices.ComTypes;
using System.Runtime.CompilerServices;
using System.Reflection;

namespace Microsoft.Office.Interop.Excel
{
    [ComImport]
    [DefaultMember("_Default")]
    [Guid("000208DB-0000-0000-C000-000000000046")]
    [TypeIdentifier]
    public interface Workbooks : IEnumerable
    {
        /// <summary>
        /// LCIDConversion(1) makes the runtime pass the locale ID as the second unmanaged argument,
        /// right after the optional template.
        /// </summary>
        [DispId(181)]
        [LCIDConversion(1)]
        [return: MarshalAs(UnmanagedType.Interface)]
        _Workbook Add([In, Optional, MarshalAs(UnmanagedType.Struct)] object Template);
    }
}
