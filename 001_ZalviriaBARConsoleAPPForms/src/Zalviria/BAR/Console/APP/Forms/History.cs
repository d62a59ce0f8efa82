using Zalviria.BAR.Common.Enumerations;
using Zalviria.BAR.Console.APP.Properties;
using Zalviria.Win.Core.Controls.Forms;

namespace Zalviria.BAR.Console.APP.Forms
{
    /// <summary>
    /// MINIMAL SHELL so that the main window compiles: the history window (issue 8).
    /// Replace this file with the real form.
    /// </summary>
    internal class History : FormBase
    {
        public History(ActionType action)
            : base(Resources.ApplicationTitle)
        {
            Text = "History";
        }

        public History(ActionType action, long id, string name)
            : base(Resources.ApplicationTitle)
        {
            Text = "History";
        }
    }
}
