using Zalviria.BAR.Common.Enumerations;
using Zalviria.BAR.Console.APP.Properties;
using Zalviria.Win.Core.Controls.Forms;

namespace Zalviria.BAR.Console.APP.Forms
{
    /// <summary>
    /// MINIMAL SHELL so that the main window compiles: the About window (issue 8).
    /// Replace this file with the real form.
    /// </summary>
    internal class About : FormBase
    {
        public About()
            : base(Resources.ApplicationTitle)
        {
            Text = "About";
        }
    }
}
