using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Zalviria.Win.Core.Controls
{
    /// <summary>
    /// List view that exposes its single selected item and can keep the selection when a click
    /// lands on no item.
    /// </summary>
    public class ListViewEx : ListView
    {
        private const int WM_LBUTTONDOWN = 0x0201;
        private const int WM_LBUTTONDBLCLK = 0x0203;
        private const int WM_RBUTTONDOWN = 0x0204;
        private const int WM_RBUTTONDBLCLK = 0x0206;

        /// <summary>
        /// When true, a mouse click on the blank area (no item) is ignored, so the selection stays.
        /// </summary>
        [DefaultValue(false)]
        public bool IgnoreBlankAreaClicks { get; set; }

        /// <summary>
        /// The first selected item, or null when none is selected. Setting it selects only that
        /// item; null clears the selection.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ListViewItem SelectedItem
        {
            get { return SelectedItems.Count > 0 ? SelectedItems[0] : null; }
            set
            {
                SelectedItems.Clear();
                if (value != null)
                    value.Selected = true;
            }
        }

        protected override void WndProc(ref Message m)
        {
            if (IgnoreBlankAreaClicks &&
                (m.Msg == WM_LBUTTONDOWN || m.Msg == WM_LBUTTONDBLCLK || m.Msg == WM_RBUTTONDOWN || m.Msg == WM_RBUTTONDBLCLK))
            {
                int lParam = m.LParam.ToInt32();
                var point = new Point((short)(lParam & 0xFFFF), (short)((lParam >> 16) & 0xFFFF));
                if (HitTest(point).Item == null)
                    return;
            }

            base.WndProc(ref m);
        }
    }
}
