using System.ComponentModel;
using System.Windows.Forms;

namespace Zalviria.Win.Core.Controls
{
    /// <summary>
    /// Grid that exposes its single selected row.
    /// </summary>
    public class GridViewEx : DataGridView
    {
        /// <summary>
        /// The first selected row, or null when none is selected. Setting it selects only that row;
        /// null clears the selection.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DataGridViewRow SelectedRow
        {
            get { return SelectedRows.Count > 0 ? SelectedRows[0] : null; }
            set
            {
                ClearSelection();
                if (value != null)
                    value.Selected = true;
            }
        }
    }
}
