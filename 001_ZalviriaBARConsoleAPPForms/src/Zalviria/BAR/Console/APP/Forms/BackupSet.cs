using Zalviria.BAR.Common.Enumerations;
using Zalviria.BAR.Console.APP.Properties;
using Zalviria.Win.Core.Controls.Forms;

namespace Zalviria.BAR.Console.APP.Forms
{
    /// <summary>
    /// MINIMAL SHELL so that the main window compiles: the backup set editor (issue 7: src/BackupSet*.cs, now out of the build).
    /// Replace this file with the real form.
    /// </summary>
    internal class BackupSet : FormBase
    {
        public BackupSet(long id)
            : base(Resources.ApplicationTitle)
        {
            Text = "BackupSet";
        }
    }
}
