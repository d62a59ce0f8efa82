using Zalviria.BAR.Common.Enumerations;
using Zalviria.BAR.Console.APP.Properties;
using Zalviria.Win.Core.Controls.Forms;

namespace Zalviria.BAR.Console.APP.Forms
{
    /// <summary>
    /// MINIMAL SHELL so that the main window compiles: the restore set editor (issue 7: src/RestoreSet*.cs, now out of the build).
    /// Replace this file with the real form.
    /// </summary>
    internal class RestoreSet : FormBase
    {
        public RestoreSet(long id)
            : base(Resources.ApplicationTitle)
        {
            Text = "RestoreSet";
        }
    }
}
