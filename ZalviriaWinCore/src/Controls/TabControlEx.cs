using System.Windows.Forms;

namespace Zalviria.Win.Core.Controls
{
    /// <summary>
    /// Tab control of the application's forms.
    /// </summary>
    public class TabControlEx : TabControl
    {
    }
}
