using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Zalviria.Alert.Console.APP.Forms
{
    /// <summary>
    /// Removes the check box of a single node of a tree view that shows check boxes (used for the
    /// root node of the SMTP group tree). Only the Windows tree view can do this; elsewhere the
    /// node keeps its check box.
    /// </summary>
    internal static class TreeNodeExtension
    {
        private const int TVIF_STATE = 0x8;
        private const int TVIS_STATEIMAGEMASK = 0xF000;
        private const int TV_FIRST = 0x1100;
        private const int TVM_SETITEM = TV_FIRST + 63;

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        private struct TVITEM
        {
            public int mask;
            public IntPtr hItem;
            public int state;
            public int stateMask;
            [MarshalAs(UnmanagedType.LPTStr)]
            public string lpszText;
            public int cchTextMax;
            public int iImage;
            public int iSelectedImage;
            public int cChildren;
            public IntPtr lParam;
        }

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, ref TVITEM lParam);

        public static void HideCheckBox(this TreeNode node)
        {
            if (Environment.OSVersion.Platform != PlatformID.Win32NT || node.TreeView == null || !node.TreeView.IsHandleCreated)
                return;

            TVITEM item = new TVITEM();
            item.hItem = node.Handle;
            item.mask = TVIF_STATE;
            item.stateMask = TVIS_STATEIMAGEMASK;
            item.state = 0;
            SendMessage(node.TreeView.Handle, TVM_SETITEM, IntPtr.Zero, ref item);
        }
    }
}
