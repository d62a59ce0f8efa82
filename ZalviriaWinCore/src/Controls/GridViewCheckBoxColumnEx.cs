using System.Windows.Forms;

namespace Zalviria.Win.Core.Controls
{
    /// <summary>
    /// Check box column of GridViewEx grids.
    /// </summary>
    public class GridViewCheckBoxColumnEx : DataGridViewCheckBoxColumn
    {
    }
}
