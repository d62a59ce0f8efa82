using Zalviria.BAR.Common.Enumerations;
using Zalviria.BAR.Console.APP.Properties;
using Zalviria.Win.Core.Controls.Forms;

namespace Zalviria.BAR.Console.APP.Forms
{
    /// <summary>
    /// MINIMAL SHELL so that the main window compiles: the database setup window (issue 8).
    /// Replace this file with the real form.
    /// </summary>
    internal class DatabaseManager : FormBase
    {
        public DatabaseManager()
            : base(Resources.ApplicationTitle)
        {
            Text = "DatabaseManager";
        }
    }
}
