/*
 * Fills a fixed About dialog with the application title, the product version and the licence
 * edition text from ApplicationLicense.EditionText; OK closes it.
 */
using System;
using Zalviria.BAR.Console.APP.Properties;
using Zalviria.Win.Core.Controls.Forms;

namespace Zalviria.BAR.Console.APP.Forms
{
    /// <summary>
    /// The program's name, version and licence edition.
    /// </summary>
    internal partial class About : FormBase
    {
        public About()
            : base(Resources.ApplicationTitle)
        {
            InitializeComponent();

            this.Text = string.Format("About {0}", Resources.ApplicationTitle);
            this.lblTitle.Text = Resources.ApplicationTitle;
            // The version resource is a format pattern that takes the running product's version as
            // its argument {0}.
            this.lblVersion.Text = string.Format(Resources.ApplicationVersion, ProductVersion);
            this.lblEdition.Text = ApplicationLicense.EditionText();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
